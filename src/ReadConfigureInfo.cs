using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Com.Viperstudio.Utils;

/// <summary>
/// Reads the game's tables from Resources/Config once and keeps them. A table is a JSON array: its
/// first row names the columns (fields of the info class), each further row is one record.
/// </summary>
public class ReadConfigureInfo {

	public static List<DiamondsShopInfo> _diamondsShopInfo = new List<DiamondsShopInfo>();

	private static Dictionary<string, object> tables = new Dictionary<string, object>();

	public static List<T> ReadTable<T>(string name) {
		if (!tables.ContainsKey(name)) {
			TextReader reader = new StringReader(Resources.Load<TextAsset>("Config/" + name).text);
			List<object> rows = (List<object>)Json.Deserialize(reader);
			List<T> table = new List<T>();
			for (int i = 1; i < rows.Count; i++) {
				table.Add((T)fill(typeof(T), (IList)rows[0], (IList)rows[i]));
			}
			tables[name] = table;
		}
		return (List<T>)tables[name];
	}

	private static object fill(Type type, IList names, IList values) {
		object info = Activator.CreateInstance(type);
		for (int i = 0; i < names.Count; i++) {
			FieldInfo field = type.GetField((string)names[i]);
			field.SetValue(info, toValue(values[i], field.FieldType));
		}
		return info;
	}

	private static object toValue(object value, Type type) {
		if (type.IsArray) {
			IList items = (IList)value;
			Array array = Array.CreateInstance(type.GetElementType(), items.Count);
			for (int i = 0; i < items.Count; i++) {
				array.SetValue(toValue(items[i], type.GetElementType()), i);
			}
			return array;
		}
		if (type.IsGenericType) {
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in (IList)value) {
				list.Add(toValue(item, type.GetGenericArguments()[0]));
			}
			return list;
		}
		// A drop entry is written as [Id, DropProbability].
		if (type == typeof(DropPropItem)) {
			return fill(type, new string[]{"Id", "DropProbability"}, (IList)value);
		}
		return Convert.ChangeType(value, type);
	}

	public static LevelInfo ReadLevelInfo(int id) {
		return ReadTable<LevelInfo>("Level").Find(info => info.Id == id);
	}

	public static TaskInfo ReadTaskInfo(int id) {
		return ReadTable<TaskInfo>("Task").Find(info => info.Id == id);
	}

	public static PropInfo getPropInfo(int id) {
		return ReadTable<PropInfo>("Prop").Find(info => info.Id == id);
	}

	public static NPCPropertyInfo ReadNpcInfo(int id) {
		return ReadTable<NPCPropertyInfo>("Npc").Find(info => info.Id == id);
	}

	/// <summary>
	/// Fills _diamondsShopInfo in shop order the first time; later calls keep it as it is.
	/// </summary>
	public static void ReadDiamondsShopInfo() {
		if (_diamondsShopInfo.Count == 0) {
			_diamondsShopInfo.AddRange(ReadTable<DiamondsShopInfo>("DiamondsShop"));
		}
	}

	/// <summary>
	/// type 1 is the gold draw, 2 the diamond draw; the row used is the last one of that type whose
	/// StartLevel the level has reached.
	/// </summary>
	public static LotteryInfo ReadLotteryInfo(int levelId, int type) {
		return ReadTable<LotteryInfo>("Lottery").FindLast(info => info.Type == type && info.StartLevel <= levelId);
	}

	public static DropPropInfo ReadDropInfo(int id) {
		return ReadTable<DropPropInfo>("Drop").Find(info => info.Id == id);
	}

	public static SuitInfo ReadSuitInfo(int id) {
		return ReadTable<SuitInfo>("Suit").Find(info => info.Id == id);
	}

	public static SkillInfo ReadSkillInfo(int id) {
		return ReadTable<SkillInfo>("Skill").Find(info => info.Id == id);
	}

	/// <summary>
	/// Gold needed to reach the given rank: 500 per rank.
	/// </summary>
	public static int getRoleUpNeed(int rank) {
		return rank * 500;
	}
}
