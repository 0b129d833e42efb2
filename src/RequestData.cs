/*
 * Serializable record of a social request: its sender, message, id and an extra data string.
 */
using System;

[Serializable]
public class RequestData {

	public SocialUser fromUser;
	public string message;
	public string id;
	public string data;
}
