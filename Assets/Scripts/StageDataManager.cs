using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

/// <summary>
/// The areas and stages of the master data (table stage_mst of mst.db). Area type "2" is a limited area, "3" the
/// ranking area.
/// </summary>
public class StageDataManager
{
	public const string AREA_TYPE_LIMITED = "2";

	static StageDataManager _instance;

	public static StageDataManager GetInstance()
	{
		if (_instance == null)
			_instance = new StageDataManager();
		return _instance;
	}

	/// <summary>The stages of an area of that type at that difficulty, keyed by stage number; for limited areas, of the
	/// area selected in TemporaryData.</summary>
	public Dictionary<string, StageData> GetDataForNormalAreaSelect(string areaType, int difficulty)
	{
		SqliteCommand command = CharacterParameterMst.Command("SELECT * FROM stage_mst WHERE area_type = $type AND difficulty = $difficulty AND ($type != $limited OR area_id = $area) ORDER BY stage_no");
		command.Parameters.AddWithValue("$type", areaType ?? "");
		command.Parameters.AddWithValue("$difficulty", difficulty);
		command.Parameters.AddWithValue("$limited", AREA_TYPE_LIMITED);
		command.Parameters.AddWithValue("$area", TemporaryData.GetInstance().selectedArea);
		return Read(command).ToDictionary(s => s.stageNo.ToString());
	}

	/// <summary>The limited areas (their stage 0 at each difficulty) open at the time.</summary>
	public List<StageData> GetLimitedAreaData(string time)
	{
		SqliteCommand command = CharacterParameterMst.Command("SELECT * FROM stage_mst WHERE area_type = $limited AND stage_no = 0");
		command.Parameters.AddWithValue("$limited", AREA_TYPE_LIMITED);
		DateTime now = TimeManager.ConvertStringToDateTime(time);
		return Read(command).Where(a => IsOpen(a, now)).ToList();
	}

	static bool IsOpen(StageData area, DateTime now)
	{
		if (area.limitedTimeType == ConstantValue.LIMITED_TIME_TYPE_WEEK)
			return area.limitedTime.Split(',').Contains(((int)now.DayOfWeek).ToString());
		string[] span = area.limitedTime.Split('_');
		return TimeManager.ConvertStringToDateTime(span[0] + "-00-00") <= now && now < TimeManager.ConvertStringToDateTime(span[1] + "-00-00");
	}

	static List<StageData> Read(SqliteCommand command)
	{
		List<StageData> list = new List<StageData>();
		using (SqliteDataReader reader = command.ExecuteReader())
		{
			while (reader.Read())
			{
				list.Add(new StageData
				{
					areaID = Convert.ToInt32(reader["area_id"]),
					stageNo = Convert.ToInt32(reader["stage_no"]),
					difficulty = Convert.ToInt32(reader["difficulty"]),
					areaType = Convert.ToString(reader["area_type"]),
					areaIcon = Convert.ToInt32(reader["area_icon"]),
					limitedTimeType = Convert.ToInt32(reader["limited_time_type"]),
					limitedTime = Convert.ToString(reader["limited_time"]),
					name = Convert.ToString(reader["name"]),
				});
			}
		}
		return list;
	}
}
