/// <summary>
/// Reports text metrics for a size that defaults to 12: the width comes from ImageFont.getStrWidth
/// at that size, and the height is the size value itself.
/// </summary>
public class Font  {

	public int size = 12;

	public Font() {}
	
	public int stringWidth(string str) {
		return ImageFont.getStrWidth(str, size);
	}

	public int getHeight() {
		
		return size;
	}
	
}
