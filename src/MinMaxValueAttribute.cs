/*
 * Carries fixed min and max limits for the field it marks.
 */
using UnityEngine;
public class MinMaxValueAttribute : PropertyAttribute
{
	public float min;
	public float max;

	public MinMaxValueAttribute(float min_, float max_)
	{
		min = min_;
		max = max_;
	}
}
