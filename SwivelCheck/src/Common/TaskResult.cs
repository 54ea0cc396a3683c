/*
 * TaskResult records the outcome of one task: which task ran, whether it succeeded, an error code,
 * and a sized array of numeric parameters. task_parameters_size drives the array length, and both
 * the constructors and setParameters use it to allocate and copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SwivelCheck.Common
{
    public class TaskResult
    {
        public TaskMode task;
        public bool success;
        public ErrorType error_code;
        public uint task_parameters_size;
        public double[] task_parameters;

        #region constructors
        /// <summary>
        /// Defaults to idle and not successful, with ErrorType_Success as the code and an empty
        /// parameter array.
        /// </summary>
        public TaskResult()
        {
            task = TaskMode.TaskMode_Idle;
            success = false;
            error_code = ErrorType.ErrorType_Success;
            task_parameters_size = 0;
            task_parameters = new double[task_parameters_size];
        }

        public TaskResult(TaskMode _task, bool _success, ErrorType _error_code, uint _task_parameters_size)
        {
            task = _task;
            success = _success;
            error_code = _error_code;
            task_parameters_size = _task_parameters_size;
            task_parameters = new double[task_parameters_size];
        }

        public TaskResult(TaskResult taskresult_rhs)
        {
            task = taskresult_rhs.task;
            success = taskresult_rhs.success;
            error_code = taskresult_rhs.error_code;
            task_parameters_size = taskresult_rhs.task_parameters_size;
            // This is a deep copy: a new array is filled element by element, so the copy never
            // shares the source array. The source must hold at least task_parameters_size entries.
            task_parameters = new double[taskresult_rhs.task_parameters_size];
            for (uint index = 0; index < taskresult_rhs.task_parameters_size; index++)
            {
                task_parameters[index] = taskresult_rhs.task_parameters[index];
            }
        }

        public void setParameters(List<Double> val)
        {
            if(task_parameters != null)
            {
                task_parameters = null;
            }
            // With a size of 0 the array is left null rather than empty. Otherwise the first size
            // items of val are copied and any extras are ignored: size 2 with [1.5, 2.0, 3.0]
            // gives [1.5, 2.0]. Fewer items than size makes ElementAt throw.
            if(task_parameters_size > 0)
            {
                task_parameters = new double[task_parameters_size];
                for (int index = 0; index < task_parameters_size; ++index)
                {
                    task_parameters[index] = val.ElementAt(index);
                }
            }
        }
        #endregion
    }
}
