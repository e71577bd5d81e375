/*
 * Serializable containers for a user's present list: a result string plus an array of presents,
 * each with status, deletion date and content type, id and count.
 */
using System;

public class GameClass {
	[Serializable]
	public class UserPresentList {
		public string result;
		public UserPresent[] user_presents;
	}
	
	[Serializable]
	public class UserPresent {
	    public string result;
	    public int id;
	    public int present_id;
	    public string title;
	    public string status;
	    public string delete_date;
	    public int content_type;
	    public int content_id;
	    public int content_num;
	}
}
