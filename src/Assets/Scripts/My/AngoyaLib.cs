/*
 * Loads the data/AngoData table and checks an entered code against each row's PASS column,
 * accepting either the stored text or MyWork.toHankakuKana of it. The first matching row becomes a
 * Garage.ItemData.
 */
using UnityEngine;
using System;
using My;

public class AngoYaLib : MyDataLib {

	public enum Para{ID,PASS,PASS_EN,RARE,TITLE,ETC1,ETC2,ITEM_TYPE,ITEM_ID,MEMO};

	public AngoYaLib(){
		loadT("data/AngoData");
	}

	public string getSP(int id,Para p){
		return getS(id,(int)p);
	}
	public int getP(int id,Para p){
		return int.Parse(getSP(id,p));
	}
	//暗号を照らし合わせる
	public Garage.ItemData checkAngo(string ango){
		for(int i=0;i<data.GetLength(0);i++){
			string pass=data[i,(int)Para.PASS];
			if(ango.Equals(pass)||ango.Equals(MyWork.toHankakuKana(pass))){
				// itemID and item_para are both parsed from the ITEM_ID column, and data_index
				// records the matching row; a non-numeric cell makes int.Parse throw.
				return new Garage.ItemData(){type=(Garage.ItemData.ItemType)int.Parse(data[i,(int)Para.ITEM_TYPE]),
											itemID=int.Parse(data[i,(int)Para.ITEM_ID]),
											item_para=int.Parse(data[i,(int)Para.ITEM_ID]),
											data_index=i
				};
			}
		}
		// Reached when no row matches, including when the table is empty.
		return null;
	}

}
