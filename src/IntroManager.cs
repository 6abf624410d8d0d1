/*
 * Plays the intro as a timed slideshow and then loads the Title scene. cr_intro shows each sprite
 * for its introImagesTime entry, cross-fades the next one in on the ImageFade overlay for its
 * introImagesFade entry, then copies it to the base image. cr_skip reveals the skip hint after one
 * second, and only then can Action1 stop both coroutines and load Title early, so the slideshow
 * cannot load it a second time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DarkTonic.MasterAudio;

using InControl;

public class IntroManager : AbstractSceneManager
{
    string[] introImages = { "intro0", "intro1", "intro2", "intro3", "intro4", "intro1" };
    /// <summary>
    /// Six images need five fades, so introImagesFade has one entry fewer, and the last hold time
    /// is used after the loop: 17 s of holds, 4 s of fades and a final 3 s give 24 s before Title.
    /// </summary>
    float[] introImagesTime = { 6, 2, 6, 2, 1, 3 };
    float[] introImagesFade = { 1, 1, 1, 0.5f, 0.5f };

    private UnityEngine.UI.Image m_Image;
    private UnityEngine.UI.Image m_ImageFade;

    private CanvasGroup m_TextSkip;

    private bool canSkip;

    public override void Awake()
    {
        base.Awake();

        m_Image = GameObject.Find("Image").GetComponent<UnityEngine.UI.Image>();
        m_ImageFade = GameObject.Find("ImageFade").GetComponent<UnityEngine.UI.Image>();

        m_TextSkip = GameObject.Find("TextSkip").GetComponent<CanvasGroup>();

        StartCoroutine("cr_skip");
        StartCoroutine("cr_intro");

        MasterAudio.PlaySound(SoundConstants.SOUND_THEME);
    }

    // Update is called once per frame
    protected void Update()
    {
        if (canSkip)
        {
            if (InputManager.ActiveDevice.Action1.WasPressed)
            {
                StopAllCoroutines();
                MasterAudio.PlaySound(SoundConstants.SOUND_MENUSELECT);
                Load("Title");
            }
        }
    }

    IEnumerator cr_skip()
    {
        m_TextSkip.alpha = 0;
        yield return new WaitForSeconds(1.0f);

        m_TextSkip.alpha = 1;
        canSkip = true;
    }

    IEnumerator cr_intro()
    {
        m_Image.sprite = Resources.Load<Sprite>(introImages[0]);

        for (int i = 1; i < introImages.Length; i++)
        {
            yield return new WaitForSeconds(introImagesTime[i - 1]);
            m_ImageFade.color = Color.clear;
            m_ImageFade.sprite = Resources.Load<Sprite>(introImages[i]);

            // The overlay goes from transparent to opaque white tint; when that completes, the
            // base image takes its sprite and the overlay is cleared for the next step.
            LeanTween.value(this.gameObject, (Color x) =>
            {
                m_ImageFade.color = x;
            }, new Color(1, 1, 1, 0), Color.white, introImagesFade[i - 1]).setOnComplete(() =>
            {
                m_Image.sprite = m_ImageFade.sprite;
                m_ImageFade.color = Color.clear;
            });

            yield return new WaitForSeconds(introImagesFade[i - 1]);
        }

        yield return new WaitForSeconds(introImagesTime[introImagesTime.Length - 1]);
        Load("Title");
    }
}
