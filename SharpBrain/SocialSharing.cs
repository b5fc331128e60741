/*
 * Opens a Facebook feed dialog in the browser that shares a link, title, caption and a description
 * listing the player's five category scores, then redirects to a Play Store publisher search. Only
 * the object named facebook_share reacts to a click, and the scores are read from the PLevels
 * component found in Start.
 */
using UnityEngine;

[System.Serializable]
public class SocialSharing : MonoBehaviour 
{
	public string    fbAppID;
	public string    fbPostLink;
	public string    fbPostTitle;
	public string    fbPostCaption;

	public string	 fbPictureLink;
	public string	 playStorePublisher;

	private string 	 FACEBOOK_URL = "http://www.facebook.com/dialog/feed";
    private PLevels  pLevels;

	void Start () 
	{
        // Start must run before any click, since OnMouseDown reads pLevels without a null check.
        pLevels = (PLevels)GameObject.Find("pLevels").GetComponent("PLevels");
	}
	
	public virtual void OnMouseDown() 
	{
	    if(name == "facebook_share")
            Application.OpenURL(FACEBOOK_URL + "?app_id=" + fbAppID +
                                                "&link=" + WWW.EscapeURL(fbPostLink) + 
                                                "&name=" + WWW.EscapeURL(fbPostTitle) + 
                                                "&caption=" + WWW.EscapeURL(fbPostCaption) + 
                                                "&description=" + WWW.EscapeURL("* منطق : " +pLevels.lvlsScore[0]+ "\n" +
                                                                               "* رؤية : " +pLevels.lvlsScore[1]+ "\n" +
                                                                               "* تركيز : " +pLevels.lvlsScore[2]+ "\n" +
                                                                               "* رياضيات : " +pLevels.lvlsScore[3]+ "\n" +
                                                                               "* ذاكرة : " +pLevels.lvlsScore[4]+ "\n") +
                                                "&redirect_uri=" + WWW.EscapeURL("http://play.google.com/store/search?q=pub:" + playStorePublisher));
	}
}
