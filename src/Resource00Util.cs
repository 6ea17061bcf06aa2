/*
 * Builds the key lists for the selection screens, each sorted by ascending ID with the matching
 * comparer. The character list leaves out every key the rental manager reports as DISABLE. The
 * stage list holds every stage key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Resource00Util {

	/// <summary>
	/// Passes the key straight to the shared RentalDancerManager and returns its status unchanged.
	/// </summary>
	public static RentalDancerManager.DancerStatus GetDancerSelectStatus( string dancerKey ) {
		return  RentalDancerManager.sharedInstance.GetDancerStatus( dancerKey );

	}

	/**
	* キャラソート処理
	*/
	public static ArrayList CreateCharacterSelectArray() {
		ArrayList array = new ArrayList();
		
		IDictionary<string, object> characterResources = Resource00.sharedInstance.resources (Resource00Define.RESOURCE_CHARACTER);
		foreach (string key in characterResources.Keys) {

			//選択できないキャラクターは除外する
			if( GetDancerSelectStatus(key) == RentalDancerManager.DancerStatus.DISABLE ) {
				continue;
			}

			array.Add (key);
		}

		// The final order comes from each entry's ID, not from the dictionary's key order.
		array.Sort (new ComparerCharacterSelect ());
		return array;
	}
	
	/**
	* ステージソート処理
	*/
	public static ArrayList CreateStageSelectArray()
	{
		ArrayList array = new ArrayList();
		
		IDictionary<string, object> stageResources = Resource00.sharedInstance.resources (Resource00Define.RESOURCE_STAGE);
		foreach (string key in stageResources.Keys) {
			array.Add(key);
		}
		
		array.Sort(new ComparerStageSelect());
		return array;
	}

}
