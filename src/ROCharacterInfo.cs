/*
 * Holds the data for one character entry: its name, cost, description, image name and index, and
 * how it is bought. The constructor does not set bodyOffset.
 */
using UnityEngine;
public class ROCharacterInfo {
	public string _name = string.Empty;
	public string _info = string.Empty;
	public string _image = string.Empty;
	public int _cost = 0;
	public int _imageIndex = 0;

	public int _toBuyWay = 0; // 付费方式，0-关卡 1-成就

	public Vector2 bodyOffset;
	
	public ROCharacterInfo( string name, int cost, string info, string image, int imgIndex, int toBuyWay ) {
		_name = name;
		_cost = cost;
		_info = info;
		_image = image;
		_imageIndex = imgIndex;
		_toBuyWay = toBuyWay;
	}
}
