/*
 * A serializable record of one friend visit: its id, the next arrival and departure seconds, and
 * the tea set it attends.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class ComeFriend {
	public int id;
	public int nextComeSec;
	public int nextGoBackSec;		//起こった時刻ではなく起こる時刻
	public int attendTeaSet;

	public string ToString(){
		return 	"****id:"+id+"  nextComeSec:"+nextComeSec+"  nextGoBackSec:"+nextGoBackSec+"TeaSet:"+attendTeaSet;
	}
}
