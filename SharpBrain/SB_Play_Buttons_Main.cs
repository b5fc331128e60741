/*
 * Handles taps on menu buttons: each tap plays a click through the main camera's AudioSource,
 * briefly greys the button's sprite, then picks an action from the GameObject's name. Store,
 * rating and social buttons build an app-scheme link and a web link from the inspector strings and
 * pass both to OpenURL, which probes the app link with WWW and opens the web link if that request
 * reports an error. Other names set the Show parameter on an Animator, or open a URL or the
 * on-screen keyboard directly.
 */
using UnityEngine;
using ArabicSupport;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class SB_Play_Buttons_Main : MonoBehaviour {
    /// <summary>
    /// Played at volume scale 2 through the main camera's AudioSource, so the main camera must
    /// carry an AudioSource.
    /// </summary>
    public AudioClip tap;
    [HideInInspector]
    public Sprite loadingSpr;
    public string notes = "1. These are Case-Sensitive.\n" + "2. Game Package should be the same in Play Store & Amazon App Store." + "3. Vars without the word 'URL' should have just the name! without the URL.";
    public string gamePackage;
    public string facebookPage;
    public string email;
    public string playStorePublisher;
    public string twitterUsername;
    public string websiteURL;
    public string youtubeChannelURL;
    private AudioSource music;
    private Color color;
    /// <summary>
    /// Unity runs this as a coroutine when the collider is clicked; the grey flash is awaited
    /// first, so every action starts about 0.1 s after the tap.
    /// </summary>
    public virtual IEnumerator OnMouseDown() {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(this.tap, 2);
        // Buttons without a SpriteRenderer skip the flash and act at once; the sprite's own colour
        // is kept in a local and restored after the flash.
        if (((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))) != null) {
            var color = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color;
            ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color = Color.gray;
            yield return new WaitForSeconds(0.1f);
            ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).color = color;
        }
        // Matching is on the exact GameObject name, so any other name gets only the sound and
        // flash.
        switch (this.name) {
        case "GoBack":
            ((Animator)this.transform.root.GetComponent(typeof(Animator))).SetInteger("Show", 0);
            break;
        case "About":
            ((Animator)GameObject.Find("About_").GetComponent(typeof(Animator))).SetInteger("Show", 1);
            break;
        case "_Amazon":
            StartCoroutine(this.OpenURL(("amzn://apps/android?p=" + this.gamePackage) + "&showAll=1", ("http://www.amazon.com/gp/mas/dl/android?p=" + this.gamePackage) + "&showAll=1"));
            break;
        case "_Facebook":
            // Three links are tried in order, with each WWW probe polled once per frame; the first
            // without an error is opened, and the plain web page is the last resort.
            string primary = "fb://facewebmodal/f?href=https://www.facebook.com/" + this.facebookPage;
            string secondary = "fb://page/" + this.facebookPage;
            string nav = "https://www.facebook.com/" + this.facebookPage;
            WWW www = new WWW(primary);
            while (!(www.isDone)) yield return null;
            if (string.IsNullOrEmpty(www.error)) Application.OpenURL(primary); else {
                www = new WWW(secondary);
                while (!(www.isDone)) yield return null;
                if (string.IsNullOrEmpty(www.error)) Application.OpenURL(secondary); else Application.OpenURL(nav);
            }

            break;
        case "_Gmail":
            // Opens the on-screen keyboard with the address as its initial text rather than
            // launching a mail link.
            TouchScreenKeyboard.Open(this.email, TouchScreenKeyboardType.Default);
            break;
        case "_PlayStore":
            StartCoroutine(this.OpenURL("market://search?q=pub:" + this.playStorePublisher, "http://play.google.com/store/search?q=pub:" + this.playStorePublisher));
            break;
        case "_Rate":
            StartCoroutine(this.OpenURL("market://details?id=" + this.gamePackage, "http://play.google.com/store/apps/details?id=" + this.gamePackage));
            break;
        case "_Twitter":
            StartCoroutine(this.OpenURL("twitter://user?screen_name=[" + this.twitterUsername + "]", ("https://twitter.com/" + this.twitterUsername) + string.Empty));
            break;
        case "_Website":
            Application.OpenURL(this.websiteURL);
            break;
        case "_Youtube":
            Application.OpenURL(this.youtubeChannelURL);
            break;
        }
    }

    public virtual IEnumerator OpenURL(string primary, string secondary) {
        WWW www = new WWW(primary);
        while (!(www.isDone)) yield return null;
        if (string.IsNullOrEmpty(www.error)) Application.OpenURL(primary); else Application.OpenURL(secondary);
    }
}
