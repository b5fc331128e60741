/*
 * Tests check SharpBrain_DB against a copy of the shipped database under the persistent data path.
 * They cover four things: the copy is made on open, scores are kept per category up to the last
 * ten, a fact message can be read, and calls leave no lock behind. A final test checks that on
 * Android the database and three companion entries come out of a zip found at the data path. Each
 * test calls OpenDB before anything else.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class SharpBrainDBTests : Scene
{
	/// <summary>
	/// Location where OpenDB is expected to place the database; the locking test opens its own
	/// connection to this same file.
	/// </summary>
	private string Copy { get { return Path.Combine(Application.persistentDataPath, "Unity Temp", "2aeaecfab5b840c6a15a928d6d19fd4d"); } }

	[Fact]
	public void OpenDB_copies_the_shipped_file_once_and_scores_survive_a_restart()
	{
		SharpBrain_DB.OpenDB("SharpBrain.db");
		Assert.True(File.Exists(Copy));
		Assert.Null(SharpBrain_DB.GetLast10TimesScore("Logic"));
		SharpBrain_DB.InsertScore("Logic", 7);

		// Reopening after ForgetDatabase shows the 7 was written to the copy, and that the
		// existing copy was not replaced by the shipped file.
		ForgetDatabase();
		SharpBrain_DB.OpenDB("SharpBrain.db");
		Assert.Equal(new[] { 7 }, SharpBrain_DB.GetLast10TimesScore("Logic"));
	}

	[Fact]
	public void InsertScore_keeps_the_last_ten_per_category_oldest_first()
	{
		SharpBrain_DB.OpenDB("SharpBrain.db");
		for (int s = 1; s <= 12; s++) SharpBrain_DB.InsertScore("Math", s * 10);
		SharpBrain_DB.InsertScore("Memory", 5);
		// Twelve inserts of 10 to 120 leave 30 to 120, which is Range(3, 10) times ten; the Memory
		// insert must not evict any Math row.
		Assert.Equal(Enumerable.Range(3, 10).Select(s => s * 10).ToArray(), SharpBrain_DB.GetLast10TimesScore("Math"));
		Assert.Equal(new[] { 5 }, SharpBrain_DB.GetLast10TimesScore("Memory"));
	}

	[Fact]
	public void DoYouKnowMsg_returns_a_fact()
	{
		SharpBrain_DB.OpenDB("SharpBrain.db");
		Assert.False(string.IsNullOrEmpty(SharpBrain_DB.DoYouKnowMsg()));
	}

	[Fact]
	public void Fetches_and_inserts_leave_the_database_unlocked()
	{
		SharpBrain_DB.OpenDB("SharpBrain.db");
		using var other = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Copy + ";Pooling=False;Default Timeout=1");
		other.Open();
		var lockAll = other.CreateCommand();
		// With a one-second timeout, each run throws if SharpBrain_DB still holds a lock or open
		// transaction from the preceding call.
		lockAll.CommandText = "BEGIN EXCLUSIVE; COMMIT";
		SharpBrain_DB.DoYouKnowMsg();
		lockAll.ExecuteNonQuery();
		Assert.Null(SharpBrain_DB.GetLast10TimesScore("Logic"));
		lockAll.ExecuteNonQuery();
		// Eleven inserts go past ten, so the trimming step is also checked for leftover locks.
		for (int s = 1; s <= 11; s++) SharpBrain_DB.InsertScore("Logic", s);
		lockAll.ExecuteNonQuery();
		SharpBrain_DB.GetLast10TimesScore("Logic");
		lockAll.ExecuteNonQuery();
	}

	[Fact]
	public void On_Android_the_database_and_its_companions_are_unpacked_from_the_apk()
	{
		Application.platform = RuntimePlatform.Android;
		string apk = Path.Combine(Application.persistentDataPath, "..", Path.GetFileName(Application.persistentDataPath) + ".apk");
		Directory.CreateDirectory(Application.persistentDataPath);
		// The first entry is the real database from streaming assets; the other three contain
		// their own name so the unpacked files can be compared.
		string[] names = { "2aeaecfab5b840c6a15a928d6d19fd4d", "8d8606b89af1ec14eaad7fd7128e738c", "962baebdb65491e4890a6912a2c0376a", "ed7134f970fc145e45851a743cd935119" };
		using (ZipArchive zip = ZipFile.Open(apk, ZipArchiveMode.Create))
		{
			zip.CreateEntryFromFile(Path.Combine(Application.streamingAssetsPath, names[0]), "assets/" + names[0]);
			foreach (string n in names.Skip(1)) using (var w = new StreamWriter(zip.CreateEntry("assets/" + n).Open())) w.Write(n);
		}
		Application.dataPath = apk;

		SharpBrain_DB.OpenDB("SharpBrain.db");
		// The companions are expected in the dot-prefixed folder, not the one Copy points to.
		string dir = Path.Combine(Application.persistentDataPath, ".Unity Temp");
		foreach (string n in names.Skip(1)) Assert.Equal(n, File.ReadAllText(Path.Combine(dir, n)));
		SharpBrain_DB.InsertScore("Focus", 3);
		Assert.Equal(new[] { 3 }, SharpBrain_DB.GetLast10TimesScore("Focus"));
		File.Delete(apk);
	}
}
