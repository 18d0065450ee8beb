/*
 * Plays one game of a level on its scene holder. Start draws the game's hidden objects at random, keeping out the
 * ones of the level's earlier games while enough others remain, and lists the first three. During play each release
 * that is not a zoom, a pan or over a UI object finds a listed object or counts as a wrong answer. The game ends when
 * every object is found, or on a time-attack level when the clock reaches zero; then the points, coins and next game
 * are kept and the high score menu opens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelXGameXBaseClass : MonoBehaviour
{
    /// <summary>
    /// This is both the base score of a find and the divisor that turns the points gained into the
    /// bingo multiplier.
    /// </summary>
    private const int pointsPerObject = 10000;

    /// <summary>
    /// Indexed by GameNumber - 1, so GameNumber must lie between 1 and 6. Each enum value, cast to
    /// int, is the number of objects to draw for that game.
    /// </summary>
    private static readonly Enums.NumberOfHiddenObjectsInGame[] hiddenObjectsInGame =
    {
        Enums.NumberOfHiddenObjectsInGame.HO_GAME_ONE,
        Enums.NumberOfHiddenObjectsInGame.HO_GAME_TWO,
        Enums.NumberOfHiddenObjectsInGame.HO_GAME_THREE,
        Enums.NumberOfHiddenObjectsInGame.HO_GAME_FOUR,
        Enums.NumberOfHiddenObjectsInGame.HO_GAME_FIVE,
        Enums.NumberOfHiddenObjectsInGame.HO_GAME_SIX
    };

    public GameControllerBaseClass gameController;
    public HighScoreMenu highScoreScript;

    private bool IsTimeAttack
    {
        // Odd levels are time-attack levels: level 3 is one, level 4 is not.
        get { return GeneralSettings.currentLevel % 2 == 1; }
    }

    private int GameNumber
    {
        // A time-attack level always plays GAME_TA; other levels resume at the game stored for the
        // level, which EndGame advances.
        get { return IsTimeAttack ? (int)Enums.NumberOfGames.GAME_TA : GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel]; }
    }

    private void Start()
    {
        GameObject[] hiddenObjects = gameController.hiddenObjectsInThisGame;
        int numberOfObjects = (int)hiddenObjectsInGame[GameNumber - 1];

        // The indices are shuffled, and then the ones whose names were drawn in this level's
        // earlier games are removed.
        List<int> drawn = Enumerable.Range(0, hiddenObjects.Length).ToList();
        Randomness.ShuffleListOfInts(drawn);
        List<int> notRepeated = drawn.Where(i => !GeneralSettings.keysToRepeat.Contains(hiddenObjects[i].GetComponent<HiddenObject>().hiddenObjectName)).ToList();
        // If too few fresh objects remain, the history is cleared and the whole shuffled set is
        // used. For example, with 20 objects, 15 already used and 8 needed, 5 are left, so all 20
        // become drawable again.
        if (notRepeated.Count >= numberOfObjects)
            drawn = notRepeated;
        else
            GeneralSettings.keysToRepeat.Clear();

        // Add throws if two drawn objects share a hiddenObjectName, so names must be unique within
        // a holder.
        gameController.hiddenObjectsDictionary = new Dictionary<string, string>();
        // Every collider of the holder starts disabled, whether its object was drawn or not.
        foreach (GameObject obj in hiddenObjects)
            obj.GetComponent<Collider2D>().enabled = false;
        foreach (int i in drawn.Take(numberOfObjects))
        {
            HiddenObject hiddenObject = hiddenObjects[i].GetComponent<HiddenObject>();
            gameController.hiddenObjectsDictionary.Add(hiddenObject.hiddenObjectName, hiddenObject.translatedWord);
            // The drawn names are recorded so the level's next game can avoid them.
            GeneralSettings.keysToRepeat.Add(hiddenObject.hiddenObjectName);
        }
        gameController.numberOfHiddenObjects = gameController.hiddenObjectsDictionary.Count;

        // The game needs at least three drawn objects; words[2] throws otherwise.
        List<string> words = gameController.hiddenObjectsDictionary.Values.ToList();
        gameController.item1text.text = words[0];
        gameController.item2text.text = words[1];
        gameController.item3text.text = words[2];
        for (int i = 0; i < 3; i++)
            gameController.EnableCollider();
    }

    private void Update()
    {
        if (!Variables.startGame)
            return;
        // The clock is checked before input, so a release on the frame time runs out is not
        // counted.
        if (IsTimeAttack && gameController.TimeInt <= 0)
        {
            EndGame();
            return;
        }

        gameController.ComboByTime();
        if (Input.GetMouseButtonUp(0) && !Variables.isZooming && !Variables.isMovingZoomedImage && !EventSystem.current.IsPointerOverGameObject())
        {
            Transform hit = GameControllerBaseClass.RaycastFunct2D(Input.mousePosition);
            // A release over empty space or over a collider without HiddenObject counts as a wrong
            // answer.
            HiddenObject hiddenObject = hit != null ? hit.GetComponent<HiddenObject>() : null;
            if (hiddenObject != null)
                ObjectFound(hiddenObject);
            else
                gameController.WrongAnswer();
        }
    }

    private void ObjectFound(HiddenObject hiddenObject)
    {
        hiddenObject.ObjectFound();
        SoundManager.Instance.SoundCorrectPlay();

        int pointsBefore = gameController.pointsSum;
        gameController.AddScore(pointsPerObject);
        gameController.FillCombo();
        // The multiplier is read back from the score change. For example, a gain of 20000 shows
        // "x2", while 10000 or 15000 gives 1 under integer division and shows no bingo.
        int multiplier = (gameController.pointsSum - pointsBefore) / pointsPerObject;
        if (multiplier > 1)
        {
            gameController.bingoMultiplierText.text = "x" + multiplier;
            gameController.bingoAnimator.Play(gameController.bingos.bingoStateHash, -1, 0.0f);
        }

        gameController.ChangeObjectInList(hiddenObject.hiddenObjectName, hiddenObject.translatedWord);
        gameController.ResetWrongAnswers();
        gameController.numberOfHiddenObjects--;
        if (gameController.numberOfHiddenObjects <= 0)
            EndGame();
    }

    private void EndGame()
    {
        int level = GeneralSettings.currentLevel;
        int lastGame = IsTimeAttack ? (int)Enums.NumberOfGames.GAME_TA : (int)Enums.NumberOfGames.GAME_SIX;
        // Clearing startGame first stops Update from calling EndGame again on later frames, which
        // a time-attack clock at zero would otherwise do.
        Variables.startGame = false;

        GeneralSettings.points[level] += gameController.pointsSum;
        GeneralSettings.coins += GeneralSettings.coinsAddedOnEndOfLevel;
        PlayerPrefs.SetInt(GeneralSettings.coinsString, GeneralSettings.coins);
        PlayerPrefs.Save();
        // The stored game advances by one, and after the last game it wraps to GAME_ONE.
        // GameNumber is still read before this write: game 3 becomes 4, game six becomes one, and
        // a time-attack level always returns to GAME_ONE.
        GeneralSettings.gameNumberInLevel[level] = GameNumber >= lastGame ? (int)Enums.NumberOfGames.GAME_ONE : GameNumber + 1;

        gameController.menuManager.ShowMenu(highScoreScript.gameObject);
    }
}
