/*
 * Plays scripted taps, keys and drags on a 5-by-5 board through the host, then checks the board,
 * move and connection counts, dialogs and saved progress. Cells are numbered 0 to 24 row by row,
 * so a drag string lists the cells a finger passes. Board() gives one string per row. Level1A,
 * Level1B and Level1C together solve level 1 in three paths.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : HostTest
{
	/// <summary>
	/// Each string drags over cells in order, e.g. Level1A runs along row 0 and then down column 4
	/// to cell 14. Together the three join every pair of level 1 and cover all 25 cells.
	/// </summary>
	const string Level1A = "drag 0 1 2 3 4 9 14", Level1B = "drag 5 6 7 8 13 18 19 24", Level1C = "drag 12 11 10 15 20 21 16 17 22 23";

	/// <summary>
	/// Returns the nth GameCell under the play area, relying on child order matching the cell
	/// numbers used in drag commands.
	/// </summary>
	GameCell Cell(int n)
	{
		return host.Area.GetComponentsInChildren<GameCell>()[n];
	}

	[Fact]
	public void J7_sets_show_coins_lock_the_hard_sets_and_open_the_first_unmastered_level()
	{
		// Saving level1 = 1 counts level 1 as collected, so Easy5 shows 1/3 and play opens at
		// level 2, the first unmastered one. The Hard sets stay locked and show the required coins
		// 50, 100 and 150.
		PlayerPrefs.SetInt("level1", 1);
		Play("tap Play", "wait 1");
		Assert.Equal("1/3", Text("Collected"));
		Assert.Equal("1/3", Text("Easy5Coins"));
		Assert.False(Find("Easy5Required").activeInHierarchy);
		Assert.True(Find("Hard11Required").activeInHierarchy);
		Assert.Equal(new[] { "50", "100", "150" }, new[] { "Hard11", "Hard12", "Hard13" }.Select(s => Text(s + "Required")));
		// Tap returns non-null for the locked Hard11 and null for Easy5, which opens the level
		// screen.
		Assert.NotNull(host.Tap("Hard11"));
		Assert.Null(host.Tap("Easy5"));
		Assert.Same(host.Level, CoreScreen.ActiveScreen);
		Assert.Equal(2, host.Area.levelResource.Number);
	}

	[Fact]
	public void J8_a_drag_joins_two_avatars_of_a_colour_with_pipes_and_smiles()
	{
		ToLevel();
		host.Show();
		Play(Level1A);
		Assert.Contains("connect", AudioSource.PlayedClips.Select(c => c.name));
		// Uppercase letters are avatars and lowercase letters their path cells, so A's path runs
		// from cell 0 to its partner at 14. Both ends' mouths switch to state 1 and the pipe
		// sprite ids follow the path's shape. Cell 6 is off the path and keeps its pipe hidden.
		Assert.Equal(new[] { "Aaaaa", "B...a", "..C.A", ".....", "...CB" }, Board());
		Assert.Equal(1, Cell(0).avatar.Mouth.State);
		Assert.Equal(1, Cell(14).avatar.Mouth.State);
		tk2dSprite pipe = Cell(1).GetComponentsInChildren<tk2dSprite>().Single(s => s.name == "Pipe");
		Assert.Equal(Cell(0).avatar.path1SpriteId, pipe.spriteId);
		Assert.Equal(Cell(0).avatar.path5SpriteId, Cell(4).GetComponentsInChildren<tk2dSprite>().Single(s => s.name == "Pipe").spriteId);
		Assert.False(Cell(6).GetComponentsInChildren<tk2dSprite>(true).Single(s => s.name == "Pipe").gameObject.activeSelf);
		Assert.Equal(1, host.Area.Moves);
	}

	[Fact]
	public void Paths_stop_at_other_avatars_cut_crossed_paths_and_count_a_move_per_different_path()
	{
		ToLevel();
		// "drag 0 5" ends on another colour's avatar and leaves no path and no move, so after
		// Level1A the count is 1.
		Play("drag 0 5", Level1A);
		Assert.Equal("B...a", Board()[1]);
		Assert.Equal(1, host.Area.Moves);
		// B's path through cell 1 cuts A's path back to its avatar. A's mouth returns to 0,
		// connections drop to 0 and moves rise to 2.
		Play("drag 5 6 1");
		Assert.Equal(new[] { "Ab...", "Bb..." }, Board().Take(2));
		Assert.Equal(0, Cell(0).avatar.Mouth.State);
		Assert.Equal(0, host.Area.Connections);
		Assert.Equal(2, host.Area.Moves);
		// Dragging again from B keeps the same colour, so extending to 11 adds no move, and cell 1
		// from B's earlier path is cleared.
		Play("drag 5 6", "drag 6 11");
		Assert.Equal(new[] { "A....", "Bb...", ".bC.A" }, Board().Take(3));
		Assert.Equal(2, host.Area.Moves);
	}

	[Fact]
	public void A_level_completes_only_with_every_pair_joined_and_every_cell_covered()
	{
		ToLevel();
		// The short C path 12-17-22-23 joins its pair, giving 3 connections, but leaves cells
		// uncovered, so no dialog opens. Redrawing C over the rest completes the level, and
		// because C is the same colour the move count stays at 3.
		Play(Level1A, Level1B, "drag 12 17 22 23", "wait 1");
		Assert.Equal(3, host.Area.Connections);
		Assert.Null(CoreDialog.ActiveDialog);
		Play(Level1C, "wait 1");
		Assert.Same(host.Perfect, CoreDialog.ActiveDialog);
		Assert.Equal(3, host.Area.Moves);
	}

	[Fact]
	public void J9_results_master_perfect_levels_go_on_through_the_set_and_back_to_the_sets()
	{
		ToLevel();
		// Three moves on level 1 earn the Perfect dialog with medal and particles, and the level
		// is marked mastered.
		Play(Level1A, Level1B, Level1C, "wait 1");
		Assert.Same(host.Perfect, CoreDialog.ActiveDialog);
		Assert.True(Find("Medal").activeSelf);
		Assert.True(Find("Particles").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal("Moves: 3", Text("Moves"));
		Assert.True(PlayerData.GetLevelByNumber(1).isMastered);

		Play("tap Continue", "wait 1");
		Assert.Equal(2, host.Area.levelResource.Number);
		// Five drags on level 2, one more than its fewest of 4, open the Final dialog instead and
		// leave the level unmastered. Escape from there moves on to level 3.
		Play("drag 0 5", "drag 1 2 3 4 9 14 19 24 23 22 21", "drag 5 10 15 20", "drag 6 11 16 17 18", "drag 7 8 13 12", "wait 1");
		Assert.Same(host.Final, CoreDialog.ActiveDialog);
		Assert.Equal("Moves: 5\nFewest moves: 4", Text("Moves", host.Final));
		Assert.False(PlayerData.GetLevelByNumber(2).isMastered);

		Play("key escape", "wait 1");
		Assert.Equal(3, host.Area.levelResource.Number);
		// Level 3 is last in its set, so Continue returns to the set screen, now showing 2/3, and
		// the menu totals 2 coins.
		Play("drag 0 1 2", "drag 3 4 9 14 19 24", "drag 5 6 7 8 13 18 23", "drag 10 15 20 21 22", "drag 11 12 17 16", "wait 1", "tap Continue", "wait 1");
		Assert.Same(host.Difficulty, CoreScreen.ActiveScreen);
		Assert.Equal("2/3", Text("Collected"));

		ToMenu();
		Assert.Equal(2, PlayerData.GetTotalCoins());
	}

	[Fact]
	public void J13_each_board_row_draws_its_avatars_above_the_row_before()
	{
		ToLevel();
		foreach (GameCell cell in host.Area.GetComponentsInChildren<GameCell>().Where(c => c.avatar != null))
		{
			// The number after the first four characters of the cell name is the cell index. Cell
			// 12 is in row 2, so its avatar sorts at 4 and each child sprite at 5, above row 1.
			int row = int.Parse(cell.name.Substring(4)) / 5;
			Assert.Equal(2 + row, cell.avatar.GetComponent<tk2dSprite>().SortingOrder);
			Assert.All(cell.avatar.GetComponentsInChildren<tk2dSprite>(true).Skip(1), s => Assert.Equal(3 + row, s.SortingOrder));
		}
	}

	[Fact]
	public void J16_player_data_answers_over_the_shipped_levels()
	{
		// No play is set up here. All three shipped levels are Easy5 and none are Hard11, and
		// mastering level 3 gives one coin in total and in Easy5 only.
		Assert.Equal(3, PlayerData.TotalLevels);
		Assert.Equal(new[] { 1, 2, 3 }, PlayerData.GetLevelsByDifficulty(LevelData.LevelDifficulty.Easy5).Select(l => l.Number));
		Assert.Empty(PlayerData.GetLevelsByDifficulty(LevelData.LevelDifficulty.Hard11));
		Assert.Equal(2, PlayerData.GetLevelByNumber(2).Number);
		Assert.Equal(4, PlayerData.GetLevelByNumber(2).TotalConnections);
		Assert.Equal(0, PlayerData.GetTotalCoins());
		PlayerData.GetLevelByNumber(3).isMastered = true;
		Assert.Equal(1, PlayerData.GetTotalCoins());
		Assert.Equal(1, PlayerData.GetCoinsByDifficulty(LevelData.LevelDifficulty.Easy5));
		Assert.Equal(0, PlayerData.GetCoinsByDifficulty(LevelData.LevelDifficulty.Hard12));
	}
}
