namespace Assets.Scripts.SHConsoleCommands
{
    /// <summary>
    /// What a console command left to show: its return value or why it did not run.
    /// </summary>
    public class ExecutionResult
    {
        public string Message;

        public ExecutionResult(string message)
        {
            Message = message;
        }
    }
}
