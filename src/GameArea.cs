/*
 * Builds a square grid of GameCell objects from a LevelData and tracks the pipes drawn between
 * avatar cells, with one cell list per avatar index. A drag runs as CreatePath, which picks or
 * restarts the current path, then AddPath for each cell entered, then FinishPath, which trims
 * paths the new one crossed, counts the move and plays effects. Cells are linked through PrevCell
 * and Edge, and AddPath rewrites these links during a drag while the other path lists stay
 * unchanged until FinishPath. After each finish, Recalculate updates Connections and Coverage, and
 * OnCompleted fires whenever both meet the level's goal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameArea : MonoBehaviour {
	[SerializeField] GameCell cellPrefab;
	[SerializeField] protected AudioClip[] clickSound;
	[SerializeField] protected AudioClip[] connectSound;
	[SerializeField] protected AudioClip[] disconnectSound;
	[SerializeField] protected AudioClip[] dragPipeSound;

	/// <summary>
	/// Row-major order, index i*Size+j: row i counts from the top and column j from the right,
	/// because x decreases with each j.
	/// </summary>
	List<GameCell> cells = new List<GameCell>();

	/// <summary>
	/// One list per avatar index; the first cell of a path is the avatar that started it.
	/// </summary>
	List<GameCell>[] paths;
	/// <summary>
	/// The path finished most recently, used so that repeated drags of the same path count as one
	/// move.
	/// </summary>
	List<GameCell> lastPath;
	List<GameCell> currentPath;
	public LevelData levelResource{ get; private set;}

	public int Connections{ get; private set;}
	public int Coverage{ get; private set;}
	public int Moves{ get; private set;}

	/// <summary>
	/// Coverage is an integer percentage, so it only reaches 100 when every cell belongs to some
	/// path.
	/// </summary>
	public bool isCompleted{ get{ return Connections >= levelResource.TotalConnections && Coverage >= 100;}} 

	/// <summary>
	/// Real time of the last click or disconnect sound; those sounds are skipped within 0.4 s of
	/// it.
	/// </summary>
	float lastPlaySoundTime;

	public delegate void OnCompletedEventHandler(GameArea sender);
	public event OnCompletedEventHandler OnCompleted;

	public void Init(LevelData levelResource){
		foreach (var cell in cells) {
			Destroy(cell.gameObject);
		}
		cells.Clear ();

		transform.localScale = Vector3.one;
		float cellSize = 208;
		Vector3 cellPos = Vector3.zero;
		// Start at the top-right cell centre. For Size 4 the offset is 4*208/2 - 104 = 312, so
		// centres run from +312 to -312 around the area's position.
		cellPos.y = transform.position.y + levelResource.Size * cellSize / 2 - cellSize / 2;
		for (int i=0; i<levelResource.Size; i++) {
			cellPos.x = transform.position.x + levelResource.Size * cellSize / 2 - cellSize / 2;
			for (int j=0; j<levelResource.Size; j++) {
				var cell = Instantiate(cellPrefab, cellPos, Quaternion.identity);
				cell.name = "cell" + (i*levelResource.Size + j);
				cell.Init(levelResource.CellsData[i*levelResource.Size + j]);
				cell.transform.parent = this.transform;
				if(cell.avatar!=null)
					cell.avatar.SetOrder(2 + i);
				cells.Add(cell);
				cellPos.x -= cellSize;
			}
			cellPos.y -= cellSize;
		}
		this.levelResource = levelResource;
		Reset ();

		// Integer division fits the grid into 1080 units. For Size 4 the scale is 270, giving
		// localScale 270/216 = 1.25, so the 832-unit grid becomes 1040 wide.
		int scale = 1080 / levelResource.Size;
		transform.localScale = Vector3.one * scale / 216;
	}

	public void Reset(){
		// Paths are rebuilt empty, one per avatar index, so no path from the previous state is
		// counted by Recalculate.
		paths = new List<GameCell>[cellPrefab.AvatarsCount];
		for (int i=0; i<paths.Length; i++) {
			paths[i] = new List<GameCell>();
		}
		for (int i=0; i<cells.Count; i++) {
			cells[i].Reset();
		}
		Moves = 0;
		Recalculate ();
	}

	/// <summary>
	/// Walker cell: the path holding it becomes current and is cut just after that cell, and a
	/// walker in no path returns false. Any other cell restarts the path of its AvatarIndex from
	/// itself. A path whose ends are same-index avatars plays its disconnect animation first.
	/// </summary>
	public bool CreatePath(GameCell cell){
		if (cell.Type == GameCell.CellType.Walker) {
			foreach (var path in paths) {
				if (path.Contains (cell)) {
					currentPath = path;
					foreach (var item in path) {
						if(path[0].Type == GameCell.CellType.Avatar && path[0].AvatarIndex == path[path.Count-1].AvatarIndex)
							item.AnimDisConnection();
					}
					int index = path.IndexOf (cell) + 1;
					for (int i=index; i<path.Count; i++) {
						path[i].PrevCell = null;
					}
					path.RemoveRange(index, path.Count-index);

					if(path[0].Type == GameCell.CellType.Avatar){
						if(path[0].avatar.Mouth != null)
							path[0].avatar.Mouth.State = 0;

						if(Time.realtimeSinceStartup > lastPlaySoundTime + 0.4f){
							CoreAudio.PlaySound(clickSound[UnityEngine.Random.Range(0, clickSound.Length)]);
							lastPlaySoundTime = Time.realtimeSinceStartup;
						}
					}
					return true;
				}
			}
		}else{
			currentPath = paths[cell.AvatarIndex];
			foreach (var item in currentPath) {
				if(currentPath.Count > 1 && currentPath[0].Type == GameCell.CellType.Avatar && currentPath[0].AvatarIndex == currentPath[currentPath.Count-1].AvatarIndex)
					item.AnimDisConnection();
				item.PrevCell = null;
			}
			currentPath.Clear();
			currentPath.Add(cell);
			if(cell.avatar.Mouth != null)
				cell.avatar.Mouth.State = 0;

			if(Time.realtimeSinceStartup > lastPlaySoundTime + 0.4f){
				CoreAudio.PlaySound(clickSound[UnityEngine.Random.Range(0, clickSound.Length)]);
				lastPlaySoundTime = Time.realtimeSinceStartup;
			}

			return true;
		}
		return false;
	}

	public bool AddPath(GameCell cell){
		bool isConnection = false;
		if (currentPath != null && currentPath.Count > 0) {
			if(currentPath.Contains(cell)){
				if(currentPath[currentPath.Count-1] != cell){
					int index = currentPath.IndexOf(cell) + 1;
					for (int i=index; i<currentPath.Count; i++) {
						currentPath[i].PrevCell = null;
					}
					currentPath.RemoveRange(index, currentPath.Count - index);
					// The drag sound index follows path length, capped at the last clip. With 5
					// clips and 8 cells, the test 7 < 5 fails, so clip 4 plays.
					int count = currentPath.Count-1 < dragPipeSound.Length ? currentPath.Count-1 : dragPipeSound.Length-1;
					CoreAudio.PlaySound(dragPipeSound[count]);
				}
				isConnection = true;
			}
			// Relinks every path from its start up to the first cell now held by the current path,
			// which restores links that a rewind has just freed.
			foreach (var path in paths) {
				for (int i=1; i<path.Count; i++) {
					if(currentPath.Contains(path[i]))
						break;

					path[i].PrevCell = path[i-1];
					path[i-1].Edge = GetSide(path[i-1], path[i]);
				}
			}

			// A step may land on a walker or on the start avatar's partner, and only while the
			// tail is a walker or the lone start avatar, so the path stops growing once it reaches
			// an avatar.
			if(cell.Type == GameCell.CellType.Walker || cell.AvatarIndex == currentPath[0].AvatarIndex){
				if(currentPath[currentPath.Count-1].Type == GameCell.CellType.Walker || currentPath.Count == 1){
					GameCell.EdgeType edge = GetSide(currentPath[currentPath.Count-1], cell);
					if(edge != GameCell.EdgeType.None){
						foreach (var path in paths) {
							if(path.Contains(cell)){
								// Here the other paths through the cell are only unlinked after
								// it; FinishPath removes those cells from their lists.
								int index = path.IndexOf(cell) + 1;
								for (int i=index; i<path.Count; i++) {
									if(!currentPath.Contains(path[i]))
										path[i].PrevCell = null;
								}
							}
						}

						cell.PrevCell = currentPath[currentPath.Count-1];
						currentPath[currentPath.Count-1].Edge = edge;
						currentPath.Add(cell);
						int count = currentPath.Count-1 < dragPipeSound.Length ? currentPath.Count-1 : dragPipeSound.Length-1;
						CoreAudio.PlaySound(dragPipeSound[count]);
						isConnection = true;
					}
				}
			}
		}
		return isConnection;
	}

	/// <summary>
	/// Finds adjacency from list indexes, returning None when the cells are not neighbours. Column
	/// 0 is rightmost, so a cell one index lower lies to the right. The modulo checks stop wrapping
	/// between rows: with Size 4, indexes 4 and 3 differ by 1, but 4 % 4 == 0 gives None.
	/// </summary>
	GameCell.EdgeType GetSide(GameCell last, GameCell cell){
		int indexLast = cells.IndexOf (last);
		int indexCell = cells.IndexOf (cell);
		if (indexLast - indexCell == 1 && indexLast % levelResource.Size != 0) {
			return GameCell.EdgeType.Right;
		}
		if (indexLast - indexCell == -1 && indexCell % levelResource.Size != 0) {
			return GameCell.EdgeType.Left;
		}
		if (indexLast - indexCell == levelResource.Size) {
			return GameCell.EdgeType.Top;
		}
		if (indexLast - indexCell == -levelResource.Size) {
			return GameCell.EdgeType.Bottom;
		}
		return GameCell.EdgeType.None;
	}

	/// <summary>
	/// With no current path, this only recalculates and may raise OnCompleted.
	/// </summary>
	public void FinishPath(){
		if (currentPath != null) {
			// A move is counted only when a different path is finished than the previous time.
			if(lastPath == null || lastPath != currentPath){
				Moves ++;
				lastPath = currentPath;
			}
			foreach (var path in paths) {
				foreach (var cell in currentPath) {
					if(path != currentPath){
						if(path.Contains(cell)){
							foreach (var item in path) {
								if(path.Count > 1 && path[0].Type == GameCell.CellType.Avatar && path[0].AvatarIndex == path[path.Count-1].AvatarIndex)
									item.AnimDisConnection();
							}
							// Another path that shares a cell loses that cell and everything after
							// it; if it was a full connection, it first plays its disconnect
							// animation.
							int index = path.IndexOf (cell);
							path.RemoveRange(index, path.Count - index);
						}
					}else{
						if(path.Count > 1 && path[0].Type == GameCell.CellType.Avatar && path[0].AvatarIndex == path[path.Count-1].AvatarIndex){
							// Only the start avatar has no PrevCell, so the connect sound plays
							// once for each completed path.
							if(cell.Type != GameCell.CellType.Walker && cell.PrevCell == null)
								CoreAudio.PlaySound(connectSound[UnityEngine.Random.Range(0, connectSound.Length)]);
							cell.AnimConnection();
						}else { 
							if(cell.Type == GameCell.CellType.Avatar){
								if(cell.avatar.Mouth != null)
									cell.avatar.Mouth.State = 0;

								if(Time.realtimeSinceStartup > lastPlaySoundTime + 0.4f){
									lastPlaySoundTime = Time.realtimeSinceStartup;
									CoreAudio.PlaySound(disconnectSound[UnityEngine.Random.Range(0, disconnectSound.Length)]);
								}
							}
						}
					}
				}
			}
		}
		currentPath = null;
		Recalculate ();
		if (isCompleted && OnCompleted != null)
			OnCompleted (this);
	}

	/// <summary>
	/// Connections counts paths with avatars at both ends; Coverage is the integer percentage of
	/// grid cells that belong to any path, so 24 of 25 gives 96.
	/// </summary>
	void Recalculate(){
		Connections = 0;
		int number = 0;
		foreach (var path in paths) {
			foreach (var item in path) {
				number++;
			}
			if(path.Count > 1 && path[0].Type == GameCell.CellType.Avatar && path[path.Count-1].Type == GameCell.CellType.Avatar)
				Connections++;
		}
		Coverage = 100 * number / cells.Count;
	}
}
