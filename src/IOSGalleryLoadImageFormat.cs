/*
 * Chooses PNG (0) or JPEG (1) as the gallery image format.
 */
using UnityEngine;


public enum IOSGalleryLoadImageFormat {
	PNG		= 0,
	JPEG 	= 1
}
