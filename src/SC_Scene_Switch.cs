/*
 * Fires the transition animator's end trigger, waits 1.5 seconds for it to play, then loads the
 * scene named by sceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SC_Scene_Switch : MonoBehaviour
{
    public Animator transitionAnim;
    public string sceneName;

    void Switch()
    {
        StartCoroutine(LoadScene());
    }

    public IEnumerator LoadScene()
    {
        transitionAnim.SetTrigger("end");

        yield return new WaitForSeconds(1.5f);

        SceneManager.LoadScene(sceneName);
    }
}
