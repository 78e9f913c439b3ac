/// <summary>
/// Width and height of a floor, in rooms.
/// </summary>
public class Size {
	public int width;
	public int height;

	public Size(int width, int height) {
		this.width = width;
		this.height = height;
	}

	public int GetArea() {
		return width * height;
	}
}
