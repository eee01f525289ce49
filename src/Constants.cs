/*
 * Empty component with no fields or behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Constants : MonoBehaviour 
{
}
