/// <summary>
/// A stage of an area; stage 0 stands for the area itself. A limited area is open in limitedTime:
/// "&lt;start&gt;_&lt;end&gt;" with dates to the hour for the date type, the open weekdays (0 Sunday to 6) for the week type.
/// </summary>
public class StageData
{
	public int areaID;
	public int stageNo;
	public int difficulty;
	public string areaType;
	public int areaIcon;
	public int limitedTimeType;
	public string limitedTime;
	public string name;
}
