// Values of LabyrinthCamera.cameraDirection (1: camera turned 0 degrees, 3: 180 degrees) in which
// the enemies' pictures lie along the world's x axis.
public enum DungeonDirection
{
	right = 1,
	left = 3,
}
