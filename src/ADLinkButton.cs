/*
 * In-game banner button holding a link URL and a sprite; a click opens the URL only if the press
 * began on the button, then resets that press flag.
 */
using UnityEngine;

public class ADLinkButton : IngameButton
{
    string clickURL = "http://www.sponsorlink.example/";


    public void ChangeAD()
    {
    }

    public void SetInfo(Sprite sprite, string url)
    {
        clickURL = url.Trim();
        Renderer.sprite = sprite;
    }

    public void SetURL(string url)
    {
        clickURL = url;
    }


	
	public override void OnClick()
	{
		if( GetStartDown())
		{
			Application.OpenURL(clickURL);
		}
		SetStartDown(false);
		Debug.Log("click ingame button");
	}
}
