/*
 * Lists five dialog outcomes with explicit values from 0 to 4.
 */
using UnityEngine;


public enum IOSDialogResult {
	YES 	= 0,
	NO		= 1,
	RATED	= 2,
	REMIND	= 3,
	DECLINED = 4
}
