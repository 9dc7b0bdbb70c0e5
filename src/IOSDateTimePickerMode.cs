/*
 * Lists four picker modes, numbered from 1 rather than 0.
 */
using UnityEngine;


public enum IOSDateTimePickerMode {
	Time	= 1,
	Date 	= 2,
	DateAndTime = 3,
	CountdownTimer = 4

}
