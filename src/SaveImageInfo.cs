/*
 * A serializable copy of a texture that keeps only each pixel's alpha and takes colour back from
 * the map's detailed texture.
 */
using UnityEngine;
using System;


[System.Serializable]
public class SaveImageInfo
{	
	public int height;
	public int width;
	public float[] colors;
	
	/// <summary>
	/// Only the alpha channel is kept, one float per pixel in GetPixels order.
	/// </summary>
	public SaveImageInfo(Texture2D texture)
	{		height = texture.height;		width = texture.width;
		Color[] pixels = texture.GetPixels();		colors = new float[pixels.Length];
		for(int i = 0; i < pixels.Length; i++)
		{			colors[i] = pixels[i].a;
		}
	}
	
	/// <summary>
	/// Pairs stored alpha i with map pixel i, so the map's detailed texture must have at least as
	/// many pixels, laid out in the same order.
	/// </summary>
	public Color[] GetColors()
	{		Color[] answer = new Color[colors.Length];
		Texture2D textureDetailed = GameObject.Find("Map").GetComponent<MapManager>().textureDetailed;		Color[] mapColors = textureDetailed.GetPixels();
		for(int i = 0; i < colors.Length; i++)
		{			Color mapColor = mapColors[i];
			answer[i] = new Color(mapColor.r, mapColor.g, mapColor.b, colors[i]);
		}
		return answer;
	}
	
	public Texture2D GetTexture()		{		Texture2D answer = new Texture2D(width, height);
		answer.SetPixels(GetColors());		return answer;
	}
}
