// Stand-in for the Windows Task Scheduler (the COM interop types the program uses). A registered
// task is kept as a JSON file, {folder}/{task name}.json, under the folder named by the
// environment variable TASKSCHEDULER_STUB_DIR (default: {temp}/TaskSchedulerStub). It holds the
// task's folder path, name, action path, arguments, working folder, start and repetition, and
// GetFolder(...).GetTasks lists the tasks of a folder back. Nothing is ever run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace TaskScheduler
{
    public enum _TASK_ACTION_TYPE { TASK_ACTION_EXEC = 0 }
    public enum _TASK_TRIGGER_TYPE2 { TASK_TRIGGER_TIME = 1 }
    public enum _TASK_LOGON_TYPE { TASK_LOGON_NONE = 0, TASK_LOGON_S4U = 2 }
    public enum _TASK_RUNLEVEL { TASK_RUNLEVEL_HIGHEST = 1 }
    public enum _TASK_CREATION { TASK_CREATE = 2 }

    public interface ITaskService
    {
        void Connect(object serverName = null, object user = null, object domain = null, object password = null);
        ITaskFolder GetFolder(string path);
        ITaskDefinition NewTask(int flags);
    }

    public interface ITaskFolder
    {
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
        IRegisteredTaskCollection GetTasks(int flags);
    }

    public interface IRegisteredTask
    {
        string Name { get; }
    }

    public interface IRegisteredTaskCollection : IEnumerable
    {
    }

    public interface ITaskDefinition
    {
        IRegistrationInfo RegistrationInfo { get; }
        IActionCollection Actions { get; }
        ITriggerCollection Triggers { get; }
        ITaskSettings Settings { get; }
        IPrincipal Principal { get; }
    }

    public interface IRegistrationInfo
    {
        string Author { get; set; }
        string Date { get; set; }
        string Description { get; set; }
    }

    public interface IPrincipal
    {
        string UserId { get; set; }
        _TASK_LOGON_TYPE LogonType { get; set; }
        _TASK_RUNLEVEL RunLevel { get; set; }
    }

    public interface ITaskSettings
    {
    }

    public interface IAction { }

    public interface IExecAction : IAction
    {
        string Path { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
    }

    public interface IActionCollection
    {
        IAction Create(_TASK_ACTION_TYPE type);
    }

    public interface ITrigger
    {
        string StartBoundary { get; set; }
        bool Enabled { get; set; }
        IRepetitionPattern Repetition { get; }
    }

    public interface ITimeTrigger : ITrigger { }

    public interface IRepetitionPattern
    {
        string Interval { get; set; }
        string Duration { get; set; }
    }

    public interface ITriggerCollection
    {
        ITrigger Create(_TASK_TRIGGER_TYPE2 type);
    }

    /// <summary>The service: tasks live as files under TASKSCHEDULER_STUB_DIR.</summary>
    public class TaskScheduler : ITaskService
    {
        public static string RootDir
        {
            get { return Environment.GetEnvironmentVariable("TASKSCHEDULER_STUB_DIR") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "TaskSchedulerStub"); }
        }

        /// <summary>"\", "a\b" and "a/b" name folders below RootDir alike.</summary>
        internal static string[] Split(string path)
        {
            return (path ?? "").Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public void Connect(object serverName = null, object user = null, object domain = null, object password = null)
        {
            // Connect only creates the root folder and ignores the server, user, domain and
            // password, whereas the real service connects to the named computer with those
            // credentials.
            Directory.CreateDirectory(RootDir);
        }

        public ITaskFolder GetFolder(string path)
        {
            // Any path gives a folder here, even one never created; the real GetFolder fails when
            // the folder does not exist.
            return new TaskFolder(string.Join("\\", Split(path)));
        }

        public ITaskDefinition NewTask(int flags)
        {
            return new TaskDefinition();
        }
    }

    public class TaskFolder : ITaskFolder
    {
        public string Path { get; }

        public TaskFolder(string path)
        {
            Path = path;
        }

        private string Dir(string folder)
        {
            return System.IO.Path.Combine(new[] { TaskScheduler.RootDir }.Concat(TaskScheduler.Split(folder)).ToArray());
        }

        /// <summary>
        /// Flags, user, password, logon type and security descriptor are all ignored and a task of
        /// the same name is simply overwritten, while the real call registers the task under that
        /// account and, with only the create flag, fails if the task already exists.
        /// </summary>
        public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
        {
            string[] parts = TaskScheduler.Split(Path).Concat(TaskScheduler.Split(path)).ToArray();
            var task = new RegisteredTask
            {
                Folder = string.Join("\\", parts.Take(parts.Length - 1)),
                Name = parts.Last(),
                Definition = (TaskDefinition)definition,
            };
            string dir = Dir(task.Folder);
            Directory.CreateDirectory(dir);
            File.WriteAllText(System.IO.Path.Combine(dir, task.Name + ".json"), JsonConvert.SerializeObject(task, Formatting.Indented));
            return task;
        }

        public IRegisteredTaskCollection GetTasks(int flags)
        {
            string dir = Dir(Path);
            var tasks = Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*.json").Select(f => (IRegisteredTask)JsonConvert.DeserializeObject<RegisteredTask>(File.ReadAllText(f))).ToList()
                : new List<IRegisteredTask>();
            return new RegisteredTaskCollection(tasks);
        }
    }

    public class RegisteredTask : IRegisteredTask
    {
        public string Folder { get; set; }
        public string Name { get; set; }
        public TaskDefinition Definition { get; set; }
    }

    public class RegisteredTaskCollection : IRegisteredTaskCollection
    {
        private readonly List<IRegisteredTask> tasks;

        public RegisteredTaskCollection(List<IRegisteredTask> tasks)
        {
            this.tasks = tasks;
        }

        public IEnumerator GetEnumerator()
        {
            return tasks.GetEnumerator();
        }
    }

    public class TaskDefinition : ITaskDefinition
    {
        public RegistrationInfo RegistrationInfo { get; set; } = new RegistrationInfo();
        public ActionCollection Actions { get; set; } = new ActionCollection();
        public TriggerCollection Triggers { get; set; } = new TriggerCollection();
        public TaskSettings Settings { get; set; } = new TaskSettings();
        public Principal Principal { get; set; } = new Principal();
        IRegistrationInfo ITaskDefinition.RegistrationInfo { get { return RegistrationInfo; } }
        IActionCollection ITaskDefinition.Actions { get { return Actions; } }
        ITriggerCollection ITaskDefinition.Triggers { get { return Triggers; } }
        ITaskSettings ITaskDefinition.Settings { get { return Settings; } }
        IPrincipal ITaskDefinition.Principal { get { return Principal; } }
    }

    public class RegistrationInfo : IRegistrationInfo
    {
        public string Author { get; set; }
        public string Date { get; set; }
        public string Description { get; set; }
    }

    public class Principal : IPrincipal
    {
        public string UserId { get; set; }
        public _TASK_LOGON_TYPE LogonType { get; set; }
        public _TASK_RUNLEVEL RunLevel { get; set; }
    }

    public class TaskSettings : ITaskSettings
    {
    }

    public class ExecAction : IExecAction
    {
        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
    }

    public class ActionCollection : IActionCollection
    {
        public List<ExecAction> Exec { get; set; } = new List<ExecAction>();

        public IAction Create(_TASK_ACTION_TYPE type)
        {
            // The action type is ignored and an exec action is made every time, unlike the real
            // collection, which makes the kind of action asked for.
            var action = new ExecAction();
            Exec.Add(action);
            return action;
        }
    }

    public class TimeTrigger : ITimeTrigger
    {
        public string StartBoundary { get; set; }
        public bool Enabled { get; set; }
        public RepetitionPattern Repetition { get; set; } = new RepetitionPattern();
        IRepetitionPattern ITrigger.Repetition { get { return Repetition; } }
    }

    public class RepetitionPattern : IRepetitionPattern
    {
        public string Interval { get; set; }
        public string Duration { get; set; }
    }

    public class TriggerCollection : ITriggerCollection
    {
        public List<TimeTrigger> Time { get; set; } = new List<TimeTrigger>();

        public ITrigger Create(_TASK_TRIGGER_TYPE2 type)
        {
            // Likewise every trigger made here is a time trigger, whatever type is asked for.
            var trigger = new TimeTrigger();
            Time.Add(trigger);
            return trigger;
        }
    }
}
