/*
 * Handles taps on menu buttons: each tap plays a sound and briefly greys the button's sprite if it
 * has one. The GameObject's name then picks the action: switching Animator "Show" values on menu
 * panels, opening web pages, or opening store and social pages. For links with an app scheme,
 * OpenURL first probes the app address with a WWW request. It opens that address when no error is
 * reported, and the web address otherwise.
 */
using UnityEngine;
using System.Collections;

public class Play_Buttons_Main_ : MonoBehaviour
{
    public AudioClip tap;
    [HideInInspector]
    public Sprite loadingSpr;
    /// <summary>
    /// Guidance shown only in the Inspector: fields below take bare names or ids, except the two
    /// ending in URL, which take full addresses.
    /// </summary>
    public string notes = "1. These are Case-Sensitive.\n" + "2. Game Package should be the same in Play Store & Amazon App Store." +
		"3. Vars without the word 'URL' should have just the name! without the URL.";
	
    /// <summary>
    /// gamePackage feeds both the store listing link and the rating link.
    /// </summary>
    public string gamePackage, facebookPage, email, playStorePublisher, twitterUsername;
    public string	websiteURL, youtubeChannelURL;
    AudioSource music;
    Color color;

    /// <summary>
    /// Unity runs OnMouseDown as a coroutine here, so the grey flash can wait 0.1 seconds before
    /// the action.
    /// </summary>
    IEnumerator OnMouseDown()
    {
        // Volume scale 2 plays the tap at twice the clip level.
        Camera.main.GetComponent<AudioSource>().PlayOneShot(tap, 2);
        if (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer)
        {
            // The sprite's own colour is saved so it returns after the grey flash.
            Color color = (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
            (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.gray;
            yield return new WaitForSeconds(.1f);
            (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = color;
        }
		
		// Names are matched exactly, including the leading underscore on link buttons.
		string button = name;
		if (button == "GoBack") 
			(transform.root.GetComponent(typeof(Animator)) as Animator).SetInteger("Show", 0);
		else if (button == "About")
            (GameObject.Find("About_").GetComponent(typeof(Animator)) as Animator).SetInteger("Show", 1);
        else if (button == "_Amazon")
            StartCoroutine(OpenURL("amzn://apps/android?p=" + gamePackage + "&showAll=1",
                "http://www.amazon.com/gp/mas/dl/android?p=" + gamePackage + "&showAll=1"));
        else if (button == "_Facebook")
        {
            // Three tries in order: the app's web-modal link, the app's page link, then the
            // browser page.
            string primary = "fb://facewebmodal/f?href=https://www.facebook.com/" + facebookPage;
            string secondary = "fb://page/" + facebookPage;
            string nav = "https://www.facebook.com/" + facebookPage;
            // The request is polled once a frame until isDone.
            WWW www = new WWW(primary);
            while (!www.isDone) yield return null;
            if (string.IsNullOrEmpty(www.error))
                Application.OpenURL(primary);
            else
            {
                // A second request replaces the first only when the first reported an error.
                www = new WWW(secondary);
                while (!www.isDone) yield return null;
                if (string.IsNullOrEmpty(www.error))
                    Application.OpenURL(secondary);
                else
                    Application.OpenURL(nav);
            }
        }
        else if (button == "_Gmail")
            TouchScreenKeyboard.Open(email, TouchScreenKeyboardType.Default);
        else if (button == "_PlayStore")
            StartCoroutine(OpenURL("market://search?q=pub:" + playStorePublisher,
                "http://play.google.com/store/search?q=pub:" + playStorePublisher));
        else if (button == "_Rate")
            StartCoroutine(OpenURL("market://details?id=" + gamePackage,
                "http://play.google.com/store/apps/details?id=" + gamePackage));
        else if (button == "_Twitter") //if you already have Twitter app, this should open
            StartCoroutine(OpenURL("twitter://user?screen_name=[" + twitterUsername + "]",
                "https://twitter.com/" + twitterUsername + ""));
        else if (button == "_Website")
            Application.OpenURL(websiteURL);
        else if (button == "_Youtube")
            Application.OpenURL(youtubeChannelURL);
        else if (button == "Copyrights")
        {
            (transform.root.GetComponent(typeof(Animator)) as Animator).SetInteger("Show", 0);
            (GameObject.Find("Copyrights_").GetComponent(typeof(Animator)) as Animator).SetInteger("Show", 1);
        }
    }
	
    /// <summary>
    /// Only a null or empty error counts as success; any error sends the user to secondary instead.
    /// </summary>
    public IEnumerator OpenURL(string primary, string secondary) //secondary for if 1 app open
    {
        WWW www = new WWW(primary);
        while (!www.isDone) yield return null;
        if (string.IsNullOrEmpty(www.error))
            Application.OpenURL(primary);
        else
            Application.OpenURL(secondary);
    }
}
