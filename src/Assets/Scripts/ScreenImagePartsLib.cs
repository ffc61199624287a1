/*
 * Loads the parts table at ScreenImage/parts/parts and lists part names whose four link columns
 * exactly match a LinkMap. Matching corridor rows are dropped with a 60 percent chance, and
 * getRoomsRandom picks one of the remaining names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScreenImagePartsLib : MyDataLib {

	private MyWork w;

	//各部屋は人の繋がる場所を持つ
	public enum P{ID,NAME,TYPE,TOPLEFT,TOPRIGHT,BOTTOMLEFT,BOTTOMRIGHT};
	
	/// <summary>
	/// Maps walk direction i to a link slot, in the P order that starts from TOPLEFT.
	/// </summary>
	public static int[] LinkD=new int[4]{2,0,1,3};//アクセスする順番上左右下
	public class LinkMap{
		public bool[] link=new bool[4];

		public bool isEnabled(P p){
			// Subtracting 3 maps TOPLEFT through BOTTOMRIGHT onto slots 0 to 3.
			return link[(int)p-3];//P.TOPLEFTが3なので
		}
	}

	//部屋・廊下
	public enum RoomType{ROOM,LOAD};

	public ScreenImagePartsLib(){
		w=new MyWork();
		loadT("ScreenImage/parts/parts");//ルート情報
	}

	public string[] getRooms(LinkMap link){
		List<string> ls=new List<string>();
		for(int i=0;i<data.GetLength(0);i++){
			// Rows with a blank ID are skipped; link columns must be exactly 1 where linked and 0
			// where not, or int.Parse throws.
			if(data[i,(int)P.ID].Trim().Length<1){continue;}
			bool ok = true;
			for(int j=0;j<4;j++){
				if(link.link[j]){
					if(int.Parse(data[i,3+j])==1){continue;}
					ok = false;
					break;
				}else{
					if(int.Parse(data[i,3+j])==0){continue;}
					ok = false;
					break;
				}
			}
			if(ok){
				//繋がる場所がある
				if(int.Parse(data[i,(int)P.TYPE])==1){
					//廊下
					if(w.kakuritu(60)){//廊下はめったに出ない
						continue;
					}
				}
				ls.Add(data[i,(int)P.NAME]);
			}
		}
	
		return ls.ToArray();
	}
	public string getRoomsRandom(LinkMap link){
		string[] na=getRooms(link);
		// Returns null when no part matches the link pattern.
		if(na.Length==0){
			return null;
		}
		return na[w.random(na.Length)];
	}

}
