/*
 * Shared static tallies for a run; Init resets distance, star and total to zero.
 */
using UnityEngine;

public static class Score{

	public static int distance = 0;
	public static int star = 0;
	public static int total = 0;

	public static void Init(){
		distance = 0;
		star = 0;
		total = 0;
	}	


}
