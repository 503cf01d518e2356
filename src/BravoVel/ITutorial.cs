namespace BravoVel
{
	/// <summary>
	/// Receives the tutorial's module events once registered with TutorialSystem.RegisterInterface.
	/// </summary>
	public interface ITutorial
	{
		void OnTutorialBegin(Tutorial.Module withModule);
		void OnTutorialComplete(Tutorial.Module completedModule);
		void OnTutorialSkip(Tutorial.Module skippedModule);
		void OnTutorialModeExit(Tutorial.Module currentModule);
		void OnTutorialSuspend(Tutorial.Module currentModule);
		void OnTutorialResume(Tutorial.Module currentModule);
	}
}
