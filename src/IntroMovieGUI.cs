using UnityEngine;

public class IntroMovieGUI : MonoBehaviour
{
	void Start ()
	{
		ResizeToScreenSize();
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Fits the movie to the screen width at 16:9 and centres it. With a width of 1920, the height
	/// is 1080 and the inset starts at (-960, -540).
	/// </summary>
	public void ResizeToScreenSize(){
		
		float winWidth = Screen.width;
		float winHeight = Screen.width;
		float imageRealHeight = winWidth * 9.0f / 16.0f;
		float YPos = -imageRealHeight / 2;
		float XPos = -(winWidth / 2);
		guiTexture.pixelInset = new Rect(XPos,YPos,winWidth,imageRealHeight);   //width and height
	}
}
