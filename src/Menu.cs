/*
 * Drives an animated menu panel whose IsOpen reads and writes the Animator's "IsOpen" bool,
 * leaving opening and closing to the animator's transitions. Awake zeroes both offsets so the
 * panel's edges sit exactly on its anchors. The other methods load scenes, disable an object found
 * by name, and restart the menu-open sound when it is already playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Animator))]
public class Menu : MonoBehaviour
{
    private Animator _animator;

	public bool IsOpen
	{
		get
		{
			return _animator.GetBool("IsOpen");
		}
		set
		{
			_animator.SetBool("IsOpen", value);
		}
	}

    private void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name)) return;


        if (name.Contains("LogoHolder")) return;
    }

	public void Awake()
	{
		_animator = GetComponent<Animator>();

		RectTransform rectTransform = GetComponent<RectTransform>();

		rectTransform.offsetMax = rectTransform.offsetMin = new Vector2(0, 0);
	}
    ///
    /// Reset Object
    /// 
    public void ResetObject()
    {
        gameObject.SetActive(false);
    }

    public void LoadScene(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public void LoadSceneAsync(string levelName)
    {
        SceneManager.LoadSceneAsync(levelName);
    }
    public void DisableObject(string gameObjectName)
    {
        GameObject go = GameObject.Find(gameObjectName);
        // GameObject.Find only returns active objects, and a missing name yields null, which is
        // skipped.
        if (go != null && go.activeSelf)
        {
            go.SetActive(false);
        }
    }

    public void MenuOpenSound()
    {
        if (SoundManager.Instance.soundShowMenuAnim.isPlaying)
        {
            SoundManager.Instance.soundShowMenuAnim.Stop();
            SoundManager.Instance.SoundShowMenuAnimation();
        } else {
            SoundManager.Instance.SoundShowMenuAnimation();
        }
    }
}
