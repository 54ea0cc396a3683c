using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using XDDataModel;
using Xunit;

namespace Tests
{
    public class DataModelTests
    {
        [Fact]
        public void ConfigEditRaisesItsChangeAndSavesWithTheChangedPath()
        {
            // Both flags must be set for edits to be saved under their path.
            var config = new LinearConfig { CanWrite = true, MasterChanging = true };
            config.RegisterEvent();
            var changed = new List<string>();
            var saved = new List<string>();
            config.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Each save hands over the config itself, with PropertyName holding the path of the
            // changed member.
            config.SaveObject += o => { Assert.Same(config, o); saved.Add(string.Join("/", config.PropertyName)); };

            config.Comment = "X axis";
            config.CNCInfo.Feedrate = 500;
            config.CNCRunning.StartPoint = 1.23456;
            config.SampleInformation.DisableOverTravel = true;
            config.Diagonal.AxisX = 5;
            config.Diagonal5D6D.AxisA = 1;
            config.DirectionType = DirectionType.Unidirection;

            // Nested edits are saved as parent/child paths, but they raise no PropertyChanged on
            // the config itself.
            Assert.Equal(new[] { "CNCInfo/Feedrate", "CNCRunning/StartPoint", "SampleInformation/DisableOverTravel",
                "Diagonal/AxisX", "Diagonal5D6D/AxisA" }, saved.GetRange(1, 5));
            Assert.Equal(new[] { "Comment", "DirectionType" }, new[] { saved[0], saved[saved.Count - 1] });
            // DirectionTypeString is raised before DirectionType.
            Assert.Equal(new[] { "Comment", "DirectionTypeString", "DirectionType" }, changed);
            // StartPoint is kept to three decimals, so 1.23456 becomes 1.235.
            Assert.Equal(1.235, config.CNCRunning.StartPoint);
            Assert.Equal("Unidirectional", config.DirectionTypeString);
            Assert.Equal(1, config.CNCRunning.IsUin1OrBir2);

            // Without CanWrite nothing is saved; without MasterChanging the change is saved under the
            // last name recorded.
            config.CanWrite = false;
            config.Comment = "not saved";
            config.CanWrite = true;
            config.MasterChanging = null;
            config.StepSize = 20;
            Assert.Equal(9, saved.Count);
            Assert.Equal("Comment", saved[8]);
        }

        [Fact]
        public void MeasureCountFollowsSpanStepRunsDirectionAndSampleMode()
        {
            var config = new LinearConfig();
            var run = config.CNCRunning;
            run.EndPoint = 100;
            run.Increased = 10;
            config.SampleMode = SampleMode.Auto;
            // 0 to 100 by 10 gives 11 points; 66 = 11 × 2 directions × 3, and one direction gives
            // 33.
            Assert.Equal(66, run.MeasureCount);
            config.DirectionType = DirectionType.Unidirection;
            Assert.Equal(33, run.MeasureCount);
            run.EndPoint = 95;
            // With an end of 95, points 0 to 90 give 10, so 10 × 3 = 30.
            Assert.Equal(30, run.MeasureCount);

            config.DirectionType = DirectionType.Bidirection;
            run.NonAverageIncrease = new List<double> { 0, 10, 25, 50, 95 };
            run.IsAverageIncrease = false;
            // Five listed points in both directions give 5 × 2 × 3 = 30, the same as before.
            Assert.Equal(30, run.MeasureCount);
            config.SampleMode = SampleMode.ExTrigger;
            Assert.Equal(2, run.smp);
            Assert.Equal(30, run.MeasureCount);

            // Manual sampling keeps the count as it was.
            config.SampleMode = SampleMode.Manual;
            run.RunTimes = 1;
            run.IsAverageIncrease = true;
            // Neither RunTimes 1 nor the average step moves the count in manual mode.
            Assert.Equal(30, run.MeasureCount);
        }

        [Fact]
        public void ErrorTableOptionsRaiseTheirChangesAndTakeEquivalentsInRange()
        {
            var table = new ErrorTable();
            var changed = new List<string>();
            table.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            table.ErrorTableType = ErrorTable.ErrorTableTypes.ForwardBackward;
            table.CompensationType = ErrorTable.CompensationTypes.Incremental;
            table.Spacing = 25;
            // In range: no message box (a headless run would throw, a display one would wait).
            table.Equivalent = 0.1;
            table.Equivalent = 99.9;
            Assert.Equal(new[] { "ErrorTableType", "CompensationType", "Spacing", "Equivalent", "Equivalent" }, changed);
            // An in-range value is kept as given, not clamped.
            Assert.Equal(99.9, table.Equivalent);
        }

        [Fact]
        public void ControllerDialectKeepsItsCodesThroughASavedFile()
        {
            var controller = new CNCController();
            controller.BBCCmd.FeedratePrefix = "F";
            // The JSON round trip must carry both the changed prefix and the default codes and
            // formats.
            var read = JsonConvert.DeserializeObject<CNCController>(JsonConvert.SerializeObject(controller));

            Assert.Equal("F", read.BBCCmd.FeedratePrefix);
            Assert.Equal("G02", read.BBCCmd.InterpolateArcCW);
            Assert.Equal("12.500", 12.5.ToString(read.NumberFormat));
            // The format pads to five integer digits and one decimal, so 250 becomes 00250.0.
            Assert.Equal("00250.0", 250.0.ToString(read.BBCCmd.FeedrateNumberFormat));
        }

        [Fact]
        public void ResultModelsRaiseTheirChangesAndCloneWithoutSharing()
        {
            var result = new ParallelismDA { BidirectionalAvgError = new List<float> { 1.5f }, str1stPath = "X1" };
            var changed = new List<string>();
            result.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Each change raises AvgMatTempString ahead of AvgMatTemp; two decimals turn 20.456
            // into 20.46.
            result.AvgMatTemp = 20.456f;
            Assert.Equal("20.46", result.AvgMatTempString);
            result.AvgMatTemp = -999;
            // -999 is shown as N/A.
            Assert.Equal("N/A", result.AvgMatTempString);
            Assert.Equal(new[] { "AvgMatTempString", "AvgMatTemp", "AvgMatTempString", "AvgMatTemp" }, changed);

            var copy = Assert.IsType<ParallelismDA>(result.Clone());
            copy.BidirectionalAvgError.Add(2f);
            copy.AvgAirTemp = 21;
            Assert.Equal(new List<float> { 1.5f }, result.BidirectionalAvgError);
            Assert.Equal(new[] { "X1", "N/A" }, new[] { copy.str1stPath, copy.AvgMatTempString });
            // Changes to the clone raise nothing on the original's handlers.
            Assert.Equal(4, changed.Count);
        }

        [Fact]
        public void AngleCopyHoldsTheOriginalsValuesInListsOfItsOwn()
        {
            var angle = new AngleDA { strAngA = "A", SignB = -1, AngAList = new List<float> { 0.5f, 1.5f } };
            var copy = new AngleDA(angle);
            copy.AngAList.Add(2.5f);
            Assert.Equal(new object[] { "A", -1, 3 }, new object[] { copy.strAngA, copy.SignB, copy.AngAList.Count });
            // The copy has lists of its own, so adding to them leaves the original's two values
            // unchanged.
            Assert.Equal(new List<float> { 0.5f, 1.5f }, angle.AngAList);
        }
    }
}
