/*
 * Watches key presses for the ten-key sequence up, up, down, down, left, right, left, right, B, A.
 * Once all ten are entered in order, it sets the konami flag on Infos and loads the scene at build
 * index 4.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Konami : MonoBehaviour
{
    private int crtKonami;

    private List<KeyCode> konami;

    public Konami()
    {
        konami = new List<KeyCode>();

        konami.Add(KeyCode.UpArrow);
        konami.Add(KeyCode.UpArrow);
        konami.Add(KeyCode.DownArrow);
        konami.Add(KeyCode.DownArrow);
        konami.Add(KeyCode.LeftArrow);
        konami.Add(KeyCode.RightArrow);
        konami.Add(KeyCode.LeftArrow);
        konami.Add(KeyCode.RightArrow);
        konami.Add(KeyCode.B);
        konami.Add(KeyCode.A);
    }

    private void Update()
    {
        if (Input.anyKeyDown)
        {
            // crtKonami is the position of the next expected key, and a wrong key sends it back to
            // 0.
            if (Input.GetKeyDown(konami[crtKonami]))
            {
                crtKonami++;
                
                if (crtKonami == konami.Count)
                {
                    Infos.GetInstance().konami = true;
                    SceneManager.LoadScene(4);
                }
            }
            else
            {
                crtKonami = 0;
            }
        }
    }
}
