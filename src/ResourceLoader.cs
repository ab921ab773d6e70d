/*
 * Component derived from SingleMonoBehaviour that exposes public string-keyed dictionaries of
 * sprites and audio clips, with one dictionary per asset group, for other code to look up by name.
 */
using UnityEngine;
using System.Collections.Generic;
using FenteLio;

public class ResourceLoader : SingleMonoBehaviour<ResourceLoader>
{
	public Dictionary<string, AudioClip> audios;
	public Dictionary<string, Sprite> sprite_headicons;
	public Dictionary<string, Sprite> sprite_fullicons;
	public Dictionary<string, Sprite> sprite_commons;
	public Dictionary<string, Sprite> sprite_planters;
	public Dictionary<string, Sprite> sprite_character;
	public Dictionary<string, AudioClip> voice_character;

}
