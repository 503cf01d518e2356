/*
 * Defines save storage as a MonoBehaviour whose virtual methods do nothing or return null, an
 * empty string or an empty list, leaving real storage to subclasses. SaveMetaData describes one
 * save slot. It round-trips through a colon-separated string that ToString builds and the string
 * constructor reads back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ISaves : MonoBehaviour
{
	/// <summary>
	/// Parsed metadata is marked valid only when its stored version equals this value.
	/// </summary>
	public const int CURRENT_SAVE_VERSION = 2;
	public ISaves()
	{
	}

	public virtual void DeleteGame(int slotID)
	{
	}

	public virtual void SaveGame(string str, Texture2D tex, SaveMetaData data)
	{
	}

	public virtual SaveMetaData GetMetaData(int slotID)
	{
		return null;
	}

	public virtual List<SaveMetaData> GetSavedGames()
	{
		return new List<SaveMetaData>();
	}

	public virtual string LoadGame(int slotID)
	{
		return string.Empty;
	}

	public virtual void LoadInfectionTextures(int slotID)
	{
	}

	public virtual SaveMetaData GetLastSave()
	{
		return null;
	}

	public virtual Texture2D GetTexture(int slotID)
	{
		return null;
	}

	public class SaveMetaData
	{
		public bool valid;
		public int saveSlot;
		public int gameTurn;
		public int difficulty;
		public int infectedPercent;
		public int deadPercent;
		public int curePercent;
		public string diseaseName;
		public string scenario;
		public DateTime date;
		public Disease.EDiseaseType diseaseType;
		public EGameType gameType;
		public int saveVersion;

		public SaveMetaData(string str)
		{
			// Expected layout is six integers, then three Base64 texts, then two enum names, then
			// the version. The Base64 alphabet has no colon, so free text such as the disease name
			// cannot break the split.
			string[] fields = str.Split(new char[]{ ':' });
			// With ten or fewer fields every value except the version keeps its default.
			if (fields.Length > 10)
			{
				this.saveSlot = int.Parse(fields[0]);
				this.gameTurn = int.Parse(fields[1]);
				this.difficulty = int.Parse(fields[2]);
				this.infectedPercent = int.Parse(fields[3]);
				this.deadPercent = int.Parse(fields[4]);
				this.curePercent = int.Parse(fields[5]);
				this.diseaseName = CUtils.Base64Decode(fields[6]);
				this.scenario = CUtils.Base64Decode(fields[7]);
				this.date = DateTime.Parse(CUtils.Base64Decode(fields[8]));
				this.diseaseType = (Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), fields[9]);
				this.gameType = (EGameType)Enum.Parse(typeof(EGameType), fields[10]);
			}
			if (fields.Length > 11)
			{
				this.saveVersion = int.Parse(fields[11]);
			}
			else
			{
				// A string without a twelfth field is read as version 1, so it is never valid
				// while the current version is 2.
				this.saveVersion = 1;
			}
			if (this.saveVersion == ISaves.CURRENT_SAVE_VERSION)
			{
				this.valid = true;
			}
		}

		public SaveMetaData()
		{
			this.saveVersion = ISaves.CURRENT_SAVE_VERSION;
		}

		public override string ToString()
		{
			// Fields are written in the same order the string constructor reads them, so changing
			// one side means changing the other.
			return this.saveSlot + ":" + this.gameTurn + ":" + this.difficulty + ":" + this.infectedPercent + ":" + this.deadPercent + ":" + this.curePercent + ":" + CUtils.Base64Encode(this.diseaseName) + ":" + CUtils.Base64Encode(this.scenario) + ":" + CUtils.Base64Encode(this.date.ToString()) + ":" + this.diseaseType + ":" + this.gameType + ":" + this.saveVersion;
		}
	}
}
