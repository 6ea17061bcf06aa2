/*
 * Takes one classical fourth-order Runge–Kutta step for dx/dt = f(t, x) with a fixed step size.
 * Setting deltaTime precomputes the half and sixth steps that RK uses.
 */
using UnityEngine;
using System;

public class RungeKutta
{
	Func<float, float, float> m_Func;

	float m_DeltaTime = 0.00001f;
	float m_DeltaTime2;
	float m_DeltaTime6;

	public RungeKutta (Func<float, float, float> func, float delta)
	{
		m_Func = func;
		this.deltaTime = delta;

	}

	public float deltaTime {
		get { 
			return m_DeltaTime;
		}
		set {
			m_DeltaTime = value;
			m_DeltaTime2 = m_DeltaTime / 2f;
			m_DeltaTime6 = m_DeltaTime / 6f;
		}
	}

	float k1;
	float k2;
	float k3;
	float k4;
	float tx;

	/// <summary>
	/// Returns the change in x over one step, not the new x; the caller adds it to x and advances t
	/// by deltaTime. The k values and tx are instance fields, so overlapping calls on one instance
	/// share them.
	/// </summary>
	public float RK (float t, float x)
	{
		k1 = m_Func (t, x);
		tx = x + k1 * m_DeltaTime2;
		k2 = m_Func (t + m_DeltaTime2, tx);
		tx = x + k2 * m_DeltaTime2;
		k3 = m_Func (t + m_DeltaTime2, tx);
		tx = x + k3 * m_DeltaTime;
		k4 = m_Func (t + m_DeltaTime, tx);
		return (k1 + 2 * k2 + 2 * k3 + k4) * m_DeltaTime6;
	}
}
