/*
 * Holds inspector-assigned audio clips. SoundButtons finds this by the object name SoundBank to
 * play its themes, and the world buttons play Boton.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundBank : MonoBehaviour 
{
	public AudioClip MainTheme;
	public AudioClip GameTheme;
	public AudioClip GameThemeSurvivor;

	public AudioClip Boton;
	public AudioClip Lanzar;
	public AudioClip RebotePared;
	public AudioClip DestruccionBolaNormal;
	public AudioClip BolaG;
	public AudioClip Derrota;
	public AudioClip ImpactoBola;
	public AudioClip Swap;
	public AudioClip Victoria;
	public AudioClip Bomba;
	public AudioClip Fuego;
	public AudioClip BombaColor;
	public AudioClip Checkpoint;

	public List<AudioClip> listaCombos;
}
