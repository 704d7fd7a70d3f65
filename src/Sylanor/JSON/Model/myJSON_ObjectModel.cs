/*
 * Plain data holders with empty public constructors and get/set auto-properties: two-dimensional
 * float arrays for locations and rotations, a string array of names, and four level-statistic
 * integers, none of them validated.
 */
using UnityEngine;


namespace Sylanor.JSON.Model
{
	public class myJSONobjectModelFloat
	{
		public myJSONobjectModelFloat(){

		}

		public float[,] myGOloc{
			get;set;
		}
	}

	public class myJSONobjectModelFloatRot
	{
		public myJSONobjectModelFloatRot(){

		}
		
		public float[,] myGOrot{
			get;set;
		}
	}

	public class myJSONobjectModelString
	{
		public myJSONobjectModelString(){
		}

		public string[] myGOname{
			get;set;
		}


	}

	public class myJSONobjectModelLevelStats
	{
		public myJSONobjectModelLevelStats(){}

		public int numGround{
			get;set;
		}
		
		public int threeStars{
			get;set;
		}
		
		public int levelType{
			get;set;
		}
		
		public int initMoves{
			get;set;
		}
	}



}
