/*
 * One shop pack: itemType[i] is paired by index with count[i].
 */
using UnityEngine;

namespace Survival{
	
	public class Merchandise : MonoBehaviour{
		public ItemType[] itemType;
		public int[] count;
	}

}
