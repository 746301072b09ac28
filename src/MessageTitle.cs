/*
 * Holds a title text, a subtitle and a life value, each behind a get/set property. The constructor
 * also copies the initial life into StartLife, and this class never changes either value
 * afterwards.
 */
using UnityEngine;

public class MessageTitle
{
    private string text;
    private string subtitle;
    private double life;
	
    private double startLife;
	
	public MessageTitle(string text, string subtitle, double life)
	{
		this.text = text;
        this.subtitle = subtitle;
		this.life = life;
		
		this.StartLife = life;
	}
	
	public string Text
	{
		get { return text; }
		set { text = value; }
	}

    public string Subtitle
    {
        get { return subtitle; }
        set { subtitle = value; }
    }

    public double Life
    {
        get { return life; }
        set { life = value; }
    }
	
	public double StartLife
	{
		get { return startLife; }
		set { startLife = value; }
	}
}
