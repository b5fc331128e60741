/*
 * Keeps one static SQLite connection to a database file under the persistent data folder, copying
 * the file out of the packaged assets the first time it is missing. OpenDB must run first, because
 * the other methods use the shared conn and overwrite the shared cmd and reader fields. Scores are
 * stored per category as a rolling window numbered by Nth from 1 to 10. InsertScore maintains that
 * window, GetLast10TimesScore reads it back in Nth order, and DoYouKnowMsg returns the text of one
 * random row.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Data;
using Mono.Data.SqliteClient;

public class SharpBrain_DB : MonoBehaviour {
	private static string conString;
	private static IDbConnection conn;
	private static IDbCommand cmd;
	private static IDataReader reader;

	/// <summary>
	/// Binds the :category placeholder, which stays attached to the command when its CommandText is
	/// replaced later.
	/// </summary>
	private static void AddCategoryParam(IDbCommand command, string category) {
		IDbDataParameter param = command.CreateParameter();
		param.ParameterName = ":category";
		param.Value = category;
		command.Parameters.Add(param);
	}

	public static void OpenDB(string db) {
		// Once a connection exists, later calls reuse it whatever argument they pass.
		if (conn != null) return;

		db = "2aeaecfab5b840c6a15a928d6d19fd4d";

		string path = Path.Combine(Application.persistentDataPath, ((Application.platform == RuntimePlatform.Android) ? "." : string.Empty) + "Unity Temp/");
		Directory.CreateDirectory(Path.GetDirectoryName(path));

		string filepath = path + db;
		// Copying only when the file is missing lets stored scores survive restarts.
		if (!File.Exists(filepath)) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				File.Copy(Application.streamingAssetsPath + "/" + db, filepath, true);
			} else if (Application.platform == RuntimePlatform.Android) {
				// Android assets sit inside the APK, so they are read through a jar:file URL
				// instead of File.Copy.
				WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + db);
				while (!www.isDone) { }
				File.WriteAllBytes(filepath, www.bytes);

				List<string> extra = new List<string>();
				extra.Add("8d8606b89af1ec14eaad7fd7128e738c");
				extra.Add("962baebdb65491e4890a6912a2c0376a");
				extra.Add("ed7134f970fc145e45851a743cd935119");
				foreach (string filename in extra) {
					www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + filename);
					while (!www.isDone) { }
					File.WriteAllBytes(path + filename, www.bytes);
				}
			}
		}

		conString = "URI=file:" + filepath;
		conn = new SqliteConnection(conString);
		conn.Open();
	}

	public static bool InsertScore(string category, int score) {
		cmd = conn.CreateCommand();
		AddCategoryParam(cmd, category);
		cmd.CommandText = "SELECT * FROM ScoreByCat WHERE Category = :category AND Nth = 10";
		reader = cmd.ExecuteReader();
		// A row with Nth 10 means the window is full: for Nth 1 to 10, row 1 is dropped, rows 2 to
		// 10 become 1 to 9, and the new score takes 10.
		if (reader.Read()) {
			reader.Close();
			// Delete the 1st Score
			cmd = conn.CreateCommand();
			AddCategoryParam(cmd, category);
			// This must run before the shift; shifting first would turn the old Nth 2 into 1 and
			// delete it instead.
			cmd.CommandText = "DELETE FROM ScoreByCat WHERE Category = :category AND Nth = 1";
			cmd.ExecuteNonQuery();
			// Reset all Nth
			cmd.CommandText = "UPDATE ScoreByCat SET Nth = Nth-1 WHERE Category = :category";
			cmd.ExecuteNonQuery();
			// Insert new Score
			cmd.CommandText = "INSERT INTO ScoreByCat VALUES(:category, 10, " + score + ")";
			cmd.ExecuteNonQuery();
		} else {
			reader.Close();
			cmd.CommandText = "SELECT MAX(Nth) as nth_max FROM ScoreByCat WHERE Category = :category";
			reader = cmd.ExecuteReader();
			// With existing Nth values 1 to 3, nth_max is 3 and the new score gets Nth 4.
			if (reader.Read() && reader["nth_max"] != null) {
				cmd.CommandText = "INSERT INTO ScoreByCat VALUES(" +
					":category, " +
					(int.Parse(reader["nth_max"].ToString()) + 1) + ", " +
					score + ")";
			} else {
				cmd.CommandText = "INSERT INTO ScoreByCat VALUES(" +
					":category, " +
					"1, " +
					score + ")";
			}
			reader.Close();
			cmd.ExecuteNonQuery();
		}

		return true;
	}

	public static int[] GetLast10TimesScore(string category) {
		int[] result;

		cmd = conn.CreateCommand();
		AddCategoryParam(cmd, category);
		cmd.CommandText = "SELECT COUNT(*) as c FROM ScoreByCat WHERE Category = :category";
		reader = cmd.ExecuteReader();
		int count;
		// A category with no scores yields null rather than an empty array.
		if (!reader.Read() || (count = int.Parse(reader["c"].ToString())) == 0) { reader.Close(); return null; }
		reader.Close();
		result = new int[count];

		cmd = conn.CreateCommand();
		AddCategoryParam(cmd, category);
		cmd.CommandText = "SELECT Score FROM ScoreByCat WHERE Category = :category ORDER BY Nth ASC";
		reader = cmd.ExecuteReader();
		// Pre-increment starts writing at index 0, so the array runs from oldest (Nth 1) to
		// newest.
		int i = -1;
		while (reader.Read()) {
			result[++i] = int.Parse(reader["Score"].ToString());
		}
		reader.Close();

		return result;
	}

	public static string DoYouKnowMsg() {
		cmd = conn.CreateCommand();
		cmd.CommandText = "SELECT * FROM DoYouKnow ORDER BY RANDOM() LIMIT 1";
		reader = cmd.ExecuteReader();
		reader.Read();
		string msg = reader["Information"].ToString();
		reader.Close();
		return msg;
	}
}
