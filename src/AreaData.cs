/*
 * Turns a stage's comma-separated AreaId table value into a list of integer area IDs. Stage IDs at
 * or above Macros.EVENT_SERIAL_NUM are read from the event stage table, and all others from the
 * stage table. The stage table is generated first if it is not yet loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreaData {

	public int isEventArea;
	public int AreaNum;
	/// <summary>
	/// Holds only the fields that parsed as integers, in table order; AreaNum copies its count once
	/// the constructor finishes.
	/// </summary>
	private List<int> AreaIDList;

    public AreaData(int StageID)
    {
        if (TableStage.single == null)
        {
            TableGenerator.single.GenerateTable<TableStage>();
        }
        bool _bErr = false;
        string AreaStrTable;
        if (StageID == -1)
        {
            AreaStrTable = TableStage.single.GetStringValue("AreaId", StageID, ref _bErr);
            isEventArea = 0;
        }
        else
        {
            // Event stages are rebased, so EVENT_SERIAL_NUM + 4 reads row 4 of TableEventStage and
            // sets isEventArea to 1.
            if (StageID >= Macros.EVENT_SERIAL_NUM)
            {
                AreaStrTable = TableEventStage.single.GetStringValue("AreaId", StageID - Macros.EVENT_SERIAL_NUM, ref _bErr);
                isEventArea = 1;
            }
            else
            {
                AreaStrTable = TableStage.single.GetStringValue("AreaId", StageID, ref _bErr);
                isEventArea = 0;
            }
        }
        string[] AreaStrArray = AreaStrTable.Split(new char[]{','});
        AreaIDList = new List<int>();
        for(int i=0;i<AreaStrArray.Length;i++){
			int AreaID;
			// Fields that fail to parse are dropped: "10,x,12" gives IDs 10 and 12 and AreaNum 2,
			// and an empty value gives 0.
			bool ret = int.TryParse(AreaStrArray[i], out AreaID);
			if(ret){
				AreaIDList.Add(AreaID);
			}
        }
        AreaNum = AreaIDList.Count;
    }
    public int GetAreaID(int Index){
    	// An index at or past the end returns -1 instead of an ID.
    	if(Index >= AreaIDList.Count){
			return -1;
    	}
    	return AreaIDList[Index];
    }

	/// <summary>
	/// Counts fields by their commas without parsing them: "10,x,12" is 7 characters long, or 5
	/// without commas, so 7 - 5 + 1 = 3. An empty value still gives 1.
	/// </summary>
	public static int GetAreaCount(int StageID){
        if (TableStage.single == null)
        {
            TableGenerator.single.GenerateTable<TableStage>();
        }
        bool _bErr = false;
        string AreaStrTable;
        if (StageID == -1)
        {
            AreaStrTable = TableStage.single.GetStringValue("AreaId", StageID, ref _bErr);
        }
        else
        {
            if (StageID >= Macros.EVENT_SERIAL_NUM)
            {
                AreaStrTable = TableEventStage.single.GetStringValue("AreaId", StageID - Macros.EVENT_SERIAL_NUM, ref _bErr);
            }
            else
            {
                AreaStrTable = TableStage.single.GetStringValue("AreaId", StageID, ref _bErr);
            }
        }
        //カンマの個数分＋１
        return AreaStrTable.Length - AreaStrTable.Replace(",", string.Empty).Length + 1;
    }
}
