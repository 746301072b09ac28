/*
 * Holds one message's text, a life value and a color, each behind a plain get/set property; this
 * class never changes the life value itself.
 */
using UnityEngine;

public class Message
{
    private string text;
    private double life;
	private Color color;
	
	public Message(string text, double life, Color color)
	{
		this.text = text;
		this.life = life;
		this.color = color;
	}
	
	public string Text
	{
		get { return text; }
		set { text = value; }
	}

    public double Life
    {
        get { return life; }
        set { life = value; }
    }
	
	public Color Color
	{
		get { return color; }
		set { color = value; }
	}
}
