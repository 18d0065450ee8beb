public class GameControllerTutorial : UnityEngine.MonoBehaviour { public MenuManager menuManager; public FirstOtherRunElements firstOtherRunElements; }
public class LevelXGameXBaseClass : UnityEngine.MonoBehaviour { public GameControllerBaseClass gameController; public HighScoreMenu highScoreScript; }
