/*
 * Builds the grid file path under the app's persistent data folder. The Grids directory is created
 * first if it does not exist.
 */
using UnityEngine;
using System.IO;

public class PathManager : MonoBehaviour {

	public string GridPath(){
		return EnsureDir (GridsDirectoryPath()) + "/grid.bytes";
	}

	string GridsDirectoryPath(){
		return Application.persistentDataPath + "/Grids";
	}

	public string EnsureDir(string path){
		DirectoryInfo directory = new DirectoryInfo (path);
		
		if(!directory.Exists)
			Directory.CreateDirectory(path);
		
		return path;
	}
}
