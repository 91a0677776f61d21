/*
 * Static helpers that copy hashtable values into a list and convert angles between degrees and
 * radians.
 */
using System;
using System.Collections;
using UnityEngine;
using DallaVo;

namespace DallaVo
{
	public class NPConverter {
		#region Override Converters
		//&------------ [ Converter to ArrayList ]

		public static ArrayList HashTableToArrayList(Hashtable hTable){
	        ArrayList list = new ArrayList();
	
	        //Loop through the hashtable.
			foreach (int key in hTable.Keys){
	            list.Add(hTable[key]);
			}
	
	        return list;
	    }
		
		#endregion
		
		public static float ConvertToRadians (float angleInDegrees) {
			
			// E.g. 90 degrees gives 90 / 360 * 2π = π/2.
			return (angleInDegrees / 360) * (2 * Mathf.PI);	
			
		}
		
		public static float ConvertToDegrees (float angleInRadians) {
			
			return (angleInRadians * Mathf.Rad2Deg);	
			
		}
	}
}
