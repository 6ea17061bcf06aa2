/*
 * Marker inspector attribute that carries no data; SAWebCam tags its width and height fields with
 * it.
 */
using UnityEngine;
public class TextureSizeAttribute:PropertyAttribute{
	public TextureSizeAttribute ():base ()
	{
		
	}
}
