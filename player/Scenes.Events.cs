// The map's events (an event location with its hover collider, icon and triggers) and the EndGame level, where the
// end movies play before the title screen.
using System;
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
	static partial void EventObjects(string level)
	{
		if (level == "Hispaniola")
		{
			// Ten steps south-west of where the party lands, clear of the pickups around it.
			EventLocation("FishermensHut", new Vector3(992f, 0f, 994f));
		}
		if (level == "EndGame")
		{
			List<MoviePackageLight> movies = new List<MoviePackageLight>();
			foreach (EndMovieID id in Enum.GetValues(typeof(EndMovieID)))
			{
				movies.Add(new MoviePackageLight { movieTextureName = id.ToString(), endMovieID = id, language = LanguagesSupported.en, volume = 1f });
			}
			// The movie screen starts empty: each movie is put on it in turn.
			Obj("MoviePlayer", null, typeof(MoviePlayer), "movieSets", movies, typeof(GUITexture)).guiTexture.texture = null;
			Obj("Camera", "MainCamera", typeof(Camera), typeof(AudioSource));
			Obj("EndMusicPlayer", null, typeof(AudioSource));
		}
	}

	// An event on the map: hovering its collider selects it, the party's collider entering the child trigger opens it.
	static void EventLocation(string tag, Vector3 position)
	{
		GameObject icon = Obj(tag + "Icon", null, typeof(MeshRenderer));
		GameObject location = Obj(tag, null, typeof(EventInfo), "eventTag", tag, "active", true, "icon", icon, typeof(SelectingEvent), typeof(BoxCollider));
		location.transform.position = position;
		icon.transform.parent = location.transform;
		icon.transform.localPosition = Vector3.zero;
		GameObject trigger = Obj(tag + "Trigger", null, typeof(TriggerEvent), typeof(SphereCollider), "isTrigger", true, "radius", 3f);
		trigger.transform.parent = location.transform;
		trigger.transform.localPosition = Vector3.zero;
		trigger.layer = 2;
		GameObject exit = Obj(tag + "TriggerExit", null, typeof(TriggerExit));
		exit.transform.parent = trigger.transform;
		exit.transform.localPosition = Vector3.zero;
		exit.layer = 2;
	}
}
