/*
 * Keeps a per-item auto-sell flag in SaveData.itemoption, one slot per item ID from the library
 * table. makeDataSet builds the slots, and the two lookups scan them by ID.
 */
using UnityEngine;

public class ItemOptionData {
    public int ID = -1;
    public bool autosell = false;

    public static void makeDataSet(GameData gd, SaveData sd) {
        Library l = gd.l;
        int num = 0;
        // Rows whose first column is blank are skipped without using a slot. Slots are packed from
        // 0, so the array needs at least as many slots as non-blank rows.
        for (int i=0;i<l.item.Length;i++){
            if (l.item[i][0].Trim().Length < 1) continue;
            sd.itemoption[num] = new ItemOptionData();
            sd.itemoption[num].ID = int.Parse(l.item[i][0]);
            num++;
        }
    }

    public static bool isAutoSell(SaveData sd, int id) {
        // An ID without a slot reads as false, and setAutoSell changes only the first slot with
        // that ID.
        foreach(ItemOptionData data in sd.itemoption) {
            if (data == null) continue;
            if (data.ID == id) {
                return data.autosell;
            }
        }
        return false;
    }
    public static void setAutoSell(SaveData sd, int id, bool b) {
        for (int i = 0; i < sd.itemoption.Length; i++) {
            if (sd.itemoption[i] == null) continue;
            if (sd.itemoption[i].ID == id) {
                sd.itemoption[i].autosell = b;
                break;
            }
        }
    }
}
