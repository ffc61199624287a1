/// <summary>
/// Holds a sound's file name; the constructor replaces the empty default with the given name.
/// </summary>
public class MediaSound  {

	public string filename = string.Empty;

	public MediaSound(string name) {
		filename = name;
	}

}
