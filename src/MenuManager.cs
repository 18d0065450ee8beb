using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [HideInInspector] public Animator openObject;

    // The active menu that is to be shown
    public Menu CurrentMenu;

    // GameObject in Menu with all background imahes
    public GameObject backgroundHolder;

    // Background menu
    private GameObject background;

    private void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name)) return;

        if (gameObject.scene.name.Contains("Menu")) return;
    }

    private void Awake()
    {
        if (backgroundHolder != null)
        {
            background = backgroundHolder.transform.GetChild(0).gameObject;
        }
    }
    private void Start()
    {
        if (SceneManager.GetActiveScene().name.Equals("MapScene")) return;

        if (CurrentMenu.gameObject != null)
        {
            ShowMenu(CurrentMenu.gameObject);
        }
    }

    public void EnableObject(GameObject gameObject)
    {
        if (gameObject == null) return;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void DisableObject(GameObject gameObject)
    {
        if (gameObject == null) return;

        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    // Transition to a new level scene.
    public void LoadScene(string levelName)
    {
        if (levelName.Equals(string.Empty)) return;

        SceneManager.LoadScene(levelName);
    }

    // Transition to a new level scene async.
    public void LoadSceneAsync(string levelName)
    {
        if (levelName.Equals(string.Empty)) return;

        SceneManager.LoadSceneAsync(levelName);
    }

    /// Shows the menu with given name.
    public void ShowMenu(GameObject menu)
    {
        // A little lazy because this closes the menu even if its the same menu
        if (CurrentMenu != null) CurrentMenu.IsOpen = false;

        if (menu.name != "GameplayMenu" && 
            menu.name != "TutorialMenu" && 
            menu.name != "CharacterMenu" &&
            menu.name != "HolderReady" && background != null)
        {
            background.SetActive(true);
            background.GetComponent<Menu>().IsOpen = true;
        }
        else if(background != null && background.activeSelf)
        {
            background.SetActive(false);
            background.GetComponent<Menu>().IsOpen = false;
        }


        menu.gameObject.SetActive(true);

        CurrentMenu = menu.GetComponent<Menu>();
        if (CurrentMenu != null) CurrentMenu.IsOpen = true;
    }
    /// Shows the menu with given name without closing previouse menu.
    public void ShowMenuWithoutClosePreviousMenu(GameObject menu)
    {
        menu.gameObject.SetActive(true);

        CurrentMenu = menu.GetComponent<Menu>();
        CurrentMenu.IsOpen = true;
    }
    /// 
    /// Shows the menu with given name on button click. 
    /// 
    public void ShowMenuOnButtonClick(GameObject menu)
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.IsOpen = false;
        }

        menu.gameObject.SetActive(true);

        CurrentMenu = menu.GetComponent<Menu>();
        CurrentMenu.IsOpen = true;

        SoundManager.Instance.SoundClickPlay();
    }
    /// 
    /// Show the menu with given name without animator
    /// 
    public void ShowMenuWithoutAnimator(GameObject menu)
    {
        menu.gameObject.SetActive(true);
    }
    /// 
    /// Close given Menu
    /// 
    public void CloseMenu(GameObject menu)
    {
        if (menu != null)
        {
            menu.GetComponent<Menu>().IsOpen = false;
        }
    }
    /// 
    /// Show menu in Map Scene
    /// 
    public void ShowMenuMapBottom()
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.gameObject.SetActive(false);
            CurrentMenu.gameObject.SetActive(true);
            CurrentMenu.IsOpen = true;
        }
    }

    public void ShowMenuStory()
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.IsOpen = false;
            CurrentMenu.gameObject.SetActive(true);
        }
    }

    /// Plays the open/close animation.
    public void PlayOpenAnimation(Animator animator)
    {
        if (!animator.gameObject.activeSelf) animator.gameObject.SetActive(true);
        // If the current open animation is null assign the new one
        if (openObject != animator)
        {
            // If it was already playing close it
            if (openObject != null) PlayStopAnimation(openObject);
            animator.SetBool("IsOpen", true);
            openObject = animator;
        }
        // Else set it to stop playing and set openObject to null
        else
        {
            PlayStopAnimation(openObject);
        }
    }

    /// Closes/stops the open animation
    public void PlayStopAnimation(Animator animator)
    {
        openObject = null;
        animator.SetBool("IsOpen", false);
    }
}
