using System.Linq;
using UnityEngine;

public partial class FunctionDictGUI : MonoBehaviour
{	
    /// <summary>
    /// The four edge textures are stretched over whole frame sides, not repeated, so they should
    /// look right at any length.
    /// </summary>
    public Texture vertileableLeft;
    public Texture hortileableTop;
    public Texture vertileableRight;
    public Texture hortileableBottom;
    public Texture background;

    public Texture topleftcorner;
    public Texture botleftcorner;
    public Texture toprightcorner;
    public Texture botrightcorner;

    public Texture topLineLeft;
    public Texture topLineMiddle;
    public Texture topLineRight;

    public Texture botLineLeft;
    public Texture botLineMiddle;
    public Texture botLineRight;
    
    Vector2 scrollviewposition;
	
    GUIStyle titleStyle;
    GUIStyle textStyle;
    GUIStyle buttonStyle;
    GUIStyle buttonGreyedStyle;
    GUIStyle buttonInvisibleStyle;
    GUIStyle textbox;

    public int texturesize; //The size of the Texture -- height should equal the width ie. always square

    //For simplicity sake the calculations do 8 pixels away from the four corners on all sides
    private int bottomInfoBar = 52;
}
