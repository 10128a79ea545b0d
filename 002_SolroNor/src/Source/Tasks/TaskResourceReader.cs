/*
 * Internal task contracts: ITask reports its state and a failure reason, and is run on the main
 * form, stopped or suspended. ITaskType names a task and its resources.
 */
using SolroNor;
using SolroNor.Source.Config;
using System;
using System.Collections.Generic;

namespace SolroNor.Source.Tasks
{
    /* INTERNAL BOUNDS */
    internal interface ITask
    {
        TaskState GetTaskState();
        String GetFailReason();
        void RunTask(FormMain formMain);

        void StopTask();
        void SuspendTask();
    }

    internal interface ITaskType
    {
        String GetTaskName();
        List<String> GetTaskResNames();
    }

    internal enum TaskSetResult
    {
        Success,
        Failed
    }
}
