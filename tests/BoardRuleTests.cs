using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules of the board under J4, on pieces made by the scene's PieceManager: the fold a drag picks and the neighbour links.</summary>
public class BoardRuleTests : SceneTest
{
	internal static readonly int[] Widths = { PieceManager.TRIANGLE_WIDTH, PieceManager.SQUARE_WIDTH, PieceManager.HEXAGON_WIDTH };
	internal static readonly int[] Heights = { PieceManager.TRIANGLE_HEIGHT, PieceManager.SQUARE_HEIGHT, PieceManager.HEXAGON_HEIGHT };

	/// <summary>Puts pieces of these numbers on the board through PieceManager, linked and ready to drag.</summary>
	static List<PieceBase> Board(PieceManager.TYPE type, IEnumerable<int> numbers)
	{
		PieceManager pm = Singleton<PieceManager>.I;
		int w = Widths[(int)type], h = Heights[(int)type];
		List<PieceBase> pieces = numbers.Select(n => pm.Create(1, n, 0, 0, type, PieceManager.KIND.KIND_01, w, h, pm.GetSize(type))).ToList();
		pm.ApplyLink(type, w, h);
		pm.ApplyLink(type, w, h); // a second pass rebuilds the links, adding none
		foreach (PieceBase p in pieces) { p.ChangeState(PieceBase.STATE.PLAY); p.ChangeDrag(); }
		return pieces;
	}

	[Theory]
	[InlineData(PieceManager.TYPE.SQUARE, 12, 0, 1, PieceBase.FOLD.SQUARE_UP)]
	[InlineData(PieceManager.TYPE.SQUARE, 12, 1, 0.2f, PieceBase.FOLD.SQUARE_RIGHT)]
	[InlineData(PieceManager.TYPE.SQUARE, 12, -0.3f, -1, PieceBase.FOLD.SQUARE_DOWN)]
	[InlineData(PieceManager.TYPE.SQUARE, 12, -1, 0, PieceBase.FOLD.SQUARE_LEFT)]
	[InlineData(PieceManager.TYPE.SQUARE, 12, 0, 0, PieceBase.FOLD.NONE)]
	[InlineData(PieceManager.TYPE.HEXAGON, 7, 0.2f, 1, PieceBase.FOLD.HEXAGON_UP)]
	[InlineData(PieceManager.TYPE.HEXAGON, 7, 1, 1, PieceBase.FOLD.HEXAGON_RIGHT_UP)]
	[InlineData(PieceManager.TYPE.HEXAGON, 7, 1, -1, PieceBase.FOLD.HEXAGON_RIGHT_DOWN)]
	[InlineData(PieceManager.TYPE.HEXAGON, 7, 0, -1, PieceBase.FOLD.HEXAGON_DOWN)]
	[InlineData(PieceManager.TYPE.HEXAGON, 7, -1, -1, PieceBase.FOLD.HEXAGON_LEFT_DOWN)]
	[InlineData(PieceManager.TYPE.HEXAGON, 7, -1, 1, PieceBase.FOLD.HEXAGON_LEFT_UP)]
	// Triangle 3 points up (no turn): its apex direction lies in the gap between two sectors.
	[InlineData(PieceManager.TYPE.TRIANGLE, 3, 1, 1, PieceBase.FOLD.TRIANGLE_RIGHT)]
	[InlineData(PieceManager.TYPE.TRIANGLE, 3, -1, 1, PieceBase.FOLD.TRIANGLE_LEFT)]
	[InlineData(PieceManager.TYPE.TRIANGLE, 3, 0.5f, -1, PieceBase.FOLD.TRIANGLE_DOWN)]
	[InlineData(PieceManager.TYPE.TRIANGLE, 3, 0, 1, PieceBase.FOLD.NONE)]
	// The other three are turned 180, 270 and 90 degrees: the sectors turn with them.
	[InlineData(PieceManager.TYPE.TRIANGLE, 1, 0, 1, PieceBase.FOLD.TRIANGLE_DOWN)]
	[InlineData(PieceManager.TYPE.TRIANGLE, 1, -1, -1, PieceBase.FOLD.TRIANGLE_RIGHT)]
	[InlineData(PieceManager.TYPE.TRIANGLE, 0, -1, 0, PieceBase.FOLD.TRIANGLE_DOWN)]
	[InlineData(PieceManager.TYPE.TRIANGLE, 0, 1, -1, PieceBase.FOLD.TRIANGLE_RIGHT)]
	[InlineData(PieceManager.TYPE.TRIANGLE, 2, 1, 0, PieceBase.FOLD.TRIANGLE_DOWN)]
	[InlineData(PieceManager.TYPE.TRIANGLE, 2, -1, -1, PieceBase.FOLD.TRIANGLE_LEFT)]
	public void DragDirectionPicksTheFold(PieceManager.TYPE type, int number, float dx, float dy, PieceBase.FOLD fold)
	{
		PieceBase piece = Board(type, new[] { number })[0];
		Assert.Equal(fold, piece.GetFold(new Vector3(dx, dy, 0)));
	}

	[Theory]
	[InlineData(PieceManager.TYPE.TRIANGLE, 62)]
	[InlineData(PieceManager.TYPE.SQUARE, 80)]
	[InlineData(PieceManager.TYPE.HEXAGON, 138)]
	public void EveryLinkIsMutualAndFoldsTowardsItsNeighbour(PieceManager.TYPE type, int links)
	{
		List<PieceBase> pieces = Board(type, Enumerable.Range(0, Widths[(int)type] * Heights[(int)type]));
		Assert.Equal(links, pieces.Sum(p => p.LinkList.Count));
		foreach (PieceBase p in pieces)
		{
			foreach (PieceBase.LinkData2 link in p.LinkList)
			{
				PieceBase.FOLD back = PieceBase.FOLD.NONE;
				Assert.True(link.Piece.CheckLink(p.Number, ref back), p.Number + " -> " + link.Piece.Number + " has no way back");
				Assert.Equal(link.Fold, p.GetFold(link.Piece.GetPosition() - p.GetPosition()));
			}
		}
	}
}

/// <summary>Pure rules under J13: the cells each layout leaves out and the stages StageCreate makes.</summary>
public class StageRuleTests
{
	[Theory]
	[InlineData(PieceManager.TYPE.TRIANGLE, PieceManager.KIND.KIND_01, "0 1 5 6 16 19 22 23")]
	[InlineData(PieceManager.TYPE.TRIANGLE, PieceManager.KIND.KIND_07, "0 1 14 15 20 21 22 23")]
	[InlineData(PieceManager.TYPE.TRIANGLE, PieceManager.KIND.KIND_13, "")]
	[InlineData(PieceManager.TYPE.SQUARE, PieceManager.KIND.KIND_01, "")]
	[InlineData(PieceManager.TYPE.SQUARE, PieceManager.KIND.KIND_07, "0 4 20 24")]
	[InlineData(PieceManager.TYPE.SQUARE, PieceManager.KIND.KIND_19, "6 8 11 12 13 16 18")]
	[InlineData(PieceManager.TYPE.HEXAGON, PieceManager.KIND.KIND_01, "21 23 25 26 27 28 29")]
	[InlineData(PieceManager.TYPE.HEXAGON, PieceManager.KIND.KIND_14, "0 4 8 9 11 15 20 21 23 24 25 26 27 28 29")]
	[InlineData(PieceManager.TYPE.HEXAGON, PieceManager.KIND.KIND_21, "21 23 25 26 27 28 29")]
	public void LayoutLeavesOutItsCells(PieceManager.TYPE type, PieceManager.KIND kind, string cells)
	{
		IEnumerable<int> left = Enumerable.Range(0, BoardRuleTests.Widths[(int)type] * BoardRuleTests.Heights[(int)type]).Where(n => !PieceBase.CheckNumber(type, kind, n));
		Assert.Equal(cells, string.Join(" ", left));
	}

	/// <summary>
	/// Every stage that Create reports made has the pieces asked for, and the rest of the cells
	/// are their paths: each path cell follows a piece or the cell one step before it. (At 6
	/// points Create can still report a stage whose last pieces got a count of 0.)
	/// </summary>
	[Theory]
	[InlineData(PieceManager.TYPE.TRIANGLE, 3)]
	[InlineData(PieceManager.TYPE.SQUARE, 3)]
	[InlineData(PieceManager.TYPE.HEXAGON, 4)]
	public void StageCreatePathsCoverEveryCell(PieceManager.TYPE type, int points)
	{
		int made = 0;
		for (int attempt = 0; attempt < 60; attempt++)
		{
			List<PieceData> list = new List<PieceData>();
			if (!new StageCreate().Create(ref list, type, PieceManager.KIND.KIND_01, BoardRuleTests.Widths[(int)type], BoardRuleTests.Heights[(int)type], points, 1)) { continue; }
			made++;
			List<PieceData> numbered = list.Where(d => d.Count > 0).ToList();
			Assert.Equal(points, numbered.Count);
			Assert.All(list, d => Assert.True(d.Count > 0 ^ d.EnableCount >= 0, "cell " + d.Number + " is not covered once"));
			Assert.Equal(numbered.Sum(d => d.Count), list.Count - points);
			Assert.All(list.Where(d => d.EnableCount >= 0), d => Assert.Contains(d.LinkList,
				n => n.EnableCount == d.EnableCount + 1 || n.Count == d.EnableCount + 1));
		}
		Assert.True(made > 0);
	}

	/// <summary>A free cell left with no free neighbour is a region of no reached cells: it fails.</summary>
	[Fact]
	public void AFreeCellWithNoFreeNeighbourFailsTheRegionCheck()
	{
		PieceData free = new PieceData(), piece = new PieceData { Count = 1 };
		free.LinkList.Add(piece);
		piece.LinkList.Add(free);
		List<PieceData> list = new List<PieceData> { free, piece };
		int regions = 0;
		Assert.False(new StageCreate().CheckBlockCount(ref list, piece, 1, ref regions));
	}
}
