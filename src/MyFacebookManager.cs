/*
 * Plain field classes that hold a user's own profile and a friends list.
 */
using UnityEngine;

public class Param_Me
{
	public string id;
	public string name;
	public string locale;
	public string gender;
}
public class Param_Friends {
	public Param_Friends_data[] data;
}
public class Param_Friends_data {
	public string id;
	public string name;
}
