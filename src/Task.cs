/*
 * Pairs a message string with an icon texture.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Task
{
	public string msg;
	public Texture2D icon;
}
