/*
 * Holds a route between two countries, its frequency, a running timer, an initialised flag and a
 * direction; only the frequency is set by the constructor.
 */
using UnityEngine;

public class TravelRoute{

	public Country source = null;
	public Country destination = null;
	public float frequency = 0.0f;
	public float currentTime = 0.0f;
	public bool initialised = false;

	public bool forward = true;

	public TravelRoute(float freq)
	{
		frequency = freq;
	}
}
