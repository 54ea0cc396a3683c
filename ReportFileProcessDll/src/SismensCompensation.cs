/*
 * Produces a Siemens-style part program that loads encoder compensation values for one axis: one
 * line per correction point, then step, minimum, maximum and modulo lines, a message line and
 * fixed trailer lines. The override rebuilds CompensationLineList from scratch on each call, then
 * hands writing to the base export, so the file name it sets decides where the base writes. Any
 * exception during building or writing yields false instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ReportFileProcessDll
{
    public class  SismensCompensation : MachineTool
    {
        readonly string AALinStr = "$AA_ENC_COMP";
        readonly string AAStepStr = "$AA_ENC_COMP_STEP";
        readonly string AAMaxStr = "$AA_ENC_COMP_MAX";
        readonly string AAMinStr = "$AA_ENC_COMP_MIN";
        readonly string AAISMODULOStr = "$AA_ENC_COMP_IS_MODULO";
        readonly string AACommentStr = "轴补偿完毕，请将MD32700设为1";

        public SismensCompensation(CompensationSettings settings) : base(settings)
        {
        }
        public override bool GenerateLinearCompensation()
        {
            // Called with no directory, so the file goes to the current working directory.
            ExportCompensationFile();
            return base.GenerateLinearCompensation();
        }
        public override bool ExportCompensationFile( string dirpath=null) 
        {
            try
            {
                //文件名，按照规则生成
                string s = $"goto system Compensation.MPF";
                CompensationFileName =s;
                // A non-empty directory is created if it is absent and prefixed to the name; null
                // or empty keeps the bare relative name.
                if (!string.IsNullOrEmpty(dirpath))
                {
                    if (!Directory.Exists(dirpath))
                    {
                        Directory.CreateDirectory (dirpath);
                    }
                    CompensationFileName=Path.Combine(dirpath, s);
                }

                // A fresh list on each call keeps repeated exports from accumulating lines.
                CompensationLineList=new List<string>();
                //内容按照规则生成，具体参照西门子的手册
                int nums=settings.Compensations.Length;
                string AxisStr = $"AX{settings.AxisNo.ToString()}";
                float[] arr = settings.Compensations;
                float decreasecompensation = settings.Increment;
                //排序大小
                float max=Math.Max( settings.IniPos, settings.EndPos);
                float min = Math.Min( settings.IniPos, settings.EndPos);
                int ismodulo=settings.IsModulo?0:1;
                for (int i = 0; i < nums; i++)
                {
                    
                    // With AxisNo 1 and values {0.001, -0.002}, this yields
                    // $AA_ENC_COMP[0,0,AX1]=0.001 and $AA_ENC_COMP[0,1,AX1]=-0.002.
                    CompensationLineList.Add( string.Format(CultureInfo.InvariantCulture, AALinStr + "[{0},{1},{2}]={3}", 0, i, AxisStr, arr[i]));
                }
                // F3 with the invariant culture keeps a dot separator in any locale, so an
                // Increment of 10 becomes $AA_ENC_COMP_STEP[0,AX1]=10.000.
                CompensationLineList.Add( string.Format(AAStepStr + "[{0},{1}]={2}", 0, AxisStr, decreasecompensation.ToString("F3", CultureInfo.InvariantCulture)));
                CompensationLineList.Add( string.Format(AAMinStr + "[{0},{1}]={2}", 0, AxisStr, min.ToString("F3", CultureInfo.InvariantCulture)));
                CompensationLineList.Add( string.Format(AAMaxStr + "[{0},{1}]={2}", 0, AxisStr, max.ToString("F3", CultureInfo.InvariantCulture)));
                CompensationLineList.Add( string.Format(AAISMODULOStr + "[{0},{1}]={2}", 0, AxisStr, ismodulo));
                // With LabelAxis "X", the message starts with X followed directly by the comment
                // text inside MSG("...").
                CompensationLineList.Add(string.Format("MSG(\"{0}" + AACommentStr + "\")", settings.LabelAxis));
                // These two trailer lines are appended verbatim and end every generated program.
                CompensationLineList.Add(string.Format("G4F5"));

                CompensationLineList.Add(string.Format("M17"));

                // The base writes the file and opens it; its null-list check cannot fail here
                // because the list was just built.
                base.ExportCompensationFile(dirpath);

                return true;
            }
            catch (Exception)
            {

                return false;
            }



        }




    }
}
