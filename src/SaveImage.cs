/*
 * Wraps a Texture2D so it can be serialized, storing it as a SaveImageInfo under the entry
 * "Image".
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveImage : ISerializable
{
	public Texture2D discovered;
	
	public SaveImage( Texture2D discovered) 
	{		this.discovered = discovered;
		
	}
	/// <summary>
	/// The deserialization constructor rebuilds the texture through SaveImageInfo.GetTexture, which
	/// needs the Map object in the current scene.
	/// </summary>
	public SaveImage(SerializationInfo info, StreamingContext ctxt) 
	{		SaveImageInfo imageInfo = (SaveImageInfo)info.GetValue("Image", typeof(SaveImageInfo));		this.discovered = imageInfo.GetTexture();
		
	}
	/// <summary>
	/// If building the SaveImageInfo throws, the error is logged and no "Image" entry is written.
	/// </summary>
	public virtual void GetObjectData(SerializationInfo info, StreamingContext context) 
	{ 
		try
		{
			info.AddValue("Image", new SaveImageInfo(discovered));
		}
		catch(System.Exception e)
		{			
			Debug.LogError("Null info "+e.ToString());
		}
	} 
}
