/*
 * A date and time kept as six public int fields, so the [Serializable] class can be written as
 * JSON by JsonUtility, as SaveData.SetClass does. The parameterless constructor fills the fields
 * from the local clock.
 */
using System;

[Serializable]
public class MyDateData {
	public int year;
	public int month;
	public int day;
	public int hour;
	public int minute;
	public int second;

	// Now, in local time.
	public MyDateData () {
		// DateTime.Now is read once so all six fields come from the same instant. Reading it per
		// field could mix 23:59:59 with the next day's date.
		DateTime now = DateTime.Now;
		year = now.Year;
		month = now.Month;
		day = now.Day;
		hour = now.Hour;
		minute = now.Minute;
		second = now.Second;
	}

	/// <summary>
	/// Values are stored as given, with no range check, so a month of 13 is kept.
	/// </summary>
	public MyDateData (int year, int month, int day, int hour, int minute, int second) {
		this.year = year;
		this.month = month;
		this.day = day;
		this.hour = hour;
		this.minute = minute;
		this.second = second;
	}
}
