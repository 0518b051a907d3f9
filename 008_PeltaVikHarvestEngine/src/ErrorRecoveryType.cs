namespace PeltaVik.Harvest.Engine
{
	/// <summary>
	/// What the engine does with a database whose script failed (ExecutionEngineSettings.CancelExecution),
	/// and what the handler of PromptOnErrors chose.
	/// </summary>
	public enum ErrorRecoveryType
	{
		Prompt,
		Cancel,
		Continue,
		Verify,
		StopAll,
		ContinueAll,
		ContinueNonErroredOnly,
		IgnoreError,
		RetryExecution,
		CancelExecution
	}
}
