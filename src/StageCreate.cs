/*
 * Generates a puzzle layout on a width×height grid. Each of qCount pieces is put on a free cell
 * with a count, and a chain of that many neighbouring free cells is marked as its path through
 * EnableCount. Create runs the loop: CheckRandomSet picks a cell, and GetMaxPath, CheckBlockCount
 * and CheckSinglePathBlock reject placements that leave free regions too small or too many dead
 * ends. SearchPath lays the path on a copy, and ApplySearchPath writes it back. Cells are
 * PieceData objects linked to their neighbours by ApplyLink, and searches run on CopyList copies
 * so their marks stay out of the caller's list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Create fills this with the arguments it was called with.
/// </summary>
public class StageData2
{
	public PieceManager.TYPE Type;
	public int QCount;
	public int Width;
	public int Height;
}

/// <summary>
/// One grid cell. It is free only while Count is 0, EnableCount is -1 and BlockNumber is 0, and
/// CheckDrag returns true otherwise. EnableCount &gt;= 0 marks a path cell, PathCount is the
/// GetMaxPath visited mark with -1 meaning unvisited, and BlockNumber is a region label.
/// </summary>
public class PieceData
{
	public int Number;
	public int Count;
	public int EnableCount = -1;
	public int PathCount = -1;
	public int BlockNumber = 0;
	/// <summary>
	/// ApplyLink fills this. Copy does not carry it over, so each copy needs its own ApplyLink.
	/// </summary>
	public List<PieceData> LinkList = new List<PieceData>();

	public bool CheckDrag()
	{
		if (Count > 0 || EnableCount > -1 || BlockNumber != 0)
		{
			return true;
		}
		return false;
    }

	public void Copy(PieceData data)
	{
		Number = data.Number;
		Count = data.Count;
		PathCount = data.PathCount;
		EnableCount = data.EnableCount;
		BlockNumber = data.BlockNumber;
    }

	/// <summary>
	/// Count is kept, so placed pieces survive. Passing false also keeps EnableCount, so laid paths
	/// survive while the search marks are reset.
	/// </summary>
	public void Clear(bool clearEnableCount = true)
	{
		if (clearEnableCount)
		{
			EnableCount = -1;
		}
		PathCount = -1;
		BlockNumber = 0;
    }
}

public class PathData
{
	public int Number;
}

public class StageCreate
{
	/// <summary>
	/// CheckBlock labels its regions from this number upward and treats any cell labelled at or
	/// above it as visited; lower labels still count as free there.
	/// </summary>
	private const int BlockNumberOffset = 100;

	public StageData2 stageData = new StageData2();

	/// <summary>
	/// Appends the cells that PieceBase.CheckNumber admits to list, which is not cleared first. It
	/// then places qCount pieces, each with at least minCount path cells, so that every cell ends
	/// up as a piece or a path cell. Returns false when there is too little room, when one piece
	/// fails more than 20 times, or when cells are left over.
	/// </summary>
	public bool Create(ref List<PieceData> list, PieceManager.TYPE type, PieceManager.KIND kind, int width, int height, int qCount, int minCount)
	{
		int count = 0;
		int tempCount = 0;
		System.DateTime tempDateTime = System.DateTime.Now;

		Common.Log("startTime " + tempDateTime);

		stageData.Type = type;
		stageData.QCount = qCount;
		stageData.Width = width;
		stageData.Height = height;

		// リスト生成
		for (int num = 0; num < width * height; num++)
		{
			// This equals num for any non-negative num: width 4 and num 6 give 2 + 1*4 = 6.
			int number = ((num % width) + (num / width) * width);

			if (PieceBase.CheckNumber(type, kind, number))
			{
				PieceData data = new PieceData();
				data.Count = 0;
				data.Number = number;
				list.Add(data);
			}
		}

		// リンク適応
		ApplyLink(ref list, type, width, height);

		// count is the number of path cells still to hand out, with one cell reserved for each
		// piece. With 20 cells, qCount 3 and minCount 4, count is 17, which is at least 3*4 = 12,
		// so generation goes on.
		count = list.Count - qCount;

		if (count < qCount * minCount)
		{
			Debug.LogError(" A-1");
			return false;
		}

		Common.Log("lastTime A " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

		// 生成作業
		int tryCount = 0;
		// This is the cell given a trial Count of 1 in the current attempt. When the attempt is
		// rejected, the next pass resets that cell to 0.
		int preIndex = -1;
		bool setFlag = false;
		List<int> randomList = new List<int>();
		for (int qLoop = 0; qLoop < qCount;)
		{
			Common.Log("lastTime " + qLoop + " B " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);
			int floor = 0;
			int maxFloor = 0;

			// ピース設定成功時
			if (setFlag)
			{
				// tryCount counts attempts for the current piece only, so the 20-try limit applies
				// to each piece.
				tryCount = 0;
			}

			// 設定していたピースを無しにする
			else
			{
				if (preIndex != -1)
				{
					list[preIndex].Count = 0;
				}
			}
			Common.Log("lastTime " + qLoop + " C " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

			setFlag = false;
			preIndex = -1;

			// 失敗カウント
			tryCount++;

			// 一定回数失敗したら
			if (tryCount > 20)
			{
				// The check on count after the loop then decides the result.
				Common.LogError(qLoop + " Create Error");
				break;
			}
			Common.Log("lastTime " + qLoop + " D " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);
			// ランダムリストが無い時用
			if (randomList.Count <= 0)
			{
				for (int loop = 0; loop < list.Count; loop++)
				{
					// 道も駒も無い時
					if (!list[loop].CheckDrag())
					{
						// Inserting each free cell at a random position shuffles the candidates.
						// The list is kept across failed attempts, so each retry takes a new cell,
						// and it is rebuilt after a success.
						randomList.Insert(Random.Range(0, randomList.Count), loop);
					}
				}
			}

			// ランダムにピース配置
			int randomSetIndex = 0;
			int index = 0;

			// 配置できる場所がないか
			if (!CheckRandomSet(ref list, ref randomList, ref index, ref randomSetIndex))
			{
				// リストを作り直す
				randomList.Clear();
				Debug.LogError(qLoop + " A-3");
				continue;
			}
			// 配置出来る場所が決まったので、リストから消す
			randomList.RemoveAt(randomSetIndex);
			preIndex = index;

			Common.Log("lastTime " + qLoop + " E " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

			// リストのダミーを作る
			for (int loop = 0; loop < list.Count; loop++)
			{
				// Resets search marks and region labels on the real list but keeps Count and
				// EnableCount, so cells count as used only through pieces and laid paths.
				list[loop].Clear(false);
			}

			Common.Log("lastTime " + qLoop + " F " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

			// テンポラリーリストを作成し、チェック対象の位置にピースを置く
			List<PieceData> tempList = null;
			CopyList(ref tempList, ref list, type, width, height);
			// Places the trial piece on a copy, so the region checks below see the candidate as
			// occupied without changing list.
			tempList[index].Count = 1;

			// 生成の最後で単独で埋まるチェック (まだ途中で失敗を吐いている為、必ずしも発見する訳ではなく、エラーをチェックし続ける事は避けられない)
			if (qCount - 1 == qLoop && CheckSinglePathBlock(ref tempList, 2, tempList[index]))
			{
				continue;
			}
			Common.Log("lastTime " + qLoop + " G " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

			// 設定出来る場所のブロックのチェック単独のブロックや、全ブロックの深く潜れる個数がピースの個数以下である事のチェック
			int blockCount = 0;
			// Rejects the candidate when a free region is smaller than minCount. On the final
			// piece, a failure on the very first region, while blockCount is still 0, is let
			// through.
			if (!CheckBlockCount(ref tempList, tempList[index], minCount, ref blockCount) && (blockCount != 0 || qLoop != qCount - 1))
			{
				continue;
			}
			Common.Log("lastTime " + qLoop + " H " + (System.DateTime.Now - tempDateTime).TotalMilliseconds + " minCount " + minCount + " floor " + floor);
			// 設定したピースから一番深く潜れる階層を調べる
			GetMaxPath(false, ref maxFloor, floor, index, ref list, type, width, height, minCount);
			// GetMaxPath ran on list, where the candidate still has Count 0. It stops once a
			// finished chain reaches minCount, so maxFloor is the length of that first chain, not
			// necessarily the longest.
			Common.Log("lastTime " + qLoop + " H " + (System.DateTime.Now - tempDateTime).TotalMilliseconds + " maxFloor " + maxFloor);

			// 深く潜れる階層が最低ブロック数以下だったら
			if (maxFloor < minCount)
			{
				continue;
			}
			Common.Log("lastTime " + qLoop + " I " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

			// 残りのピースの個数を使いきれるかチェック
			if (qLoop == qCount - 1 && count > maxFloor)
			{
				// The last piece must take all of count, so a shorter chain rejects it.
				continue;
			}
			Common.Log("lastTime " + qLoop + " J " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);
			// This is the trial count on the real list. preIndex lets the next pass undo it if a
			// later check fails.
			list[index].Count = 1;

			// もし、連続していないブロックが一つでもあったらダメ
			if (!CheckContiguity(list[index]))
			{
				Debug.LogError(qLoop + " A-6");
				continue;
			}

			Common.Log("lastTime " + qLoop + " K " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

			// ピースの個数をずらして探す
			int tryCount2 = 0;

			// ピースの置ける範囲を元に個数を設定する
			int pieceCount = 0;
			// tempRange is min(count, maxFloor). Before the last piece, the int overload of
			// Random.Range excludes its maximum. So count 17, maxFloor 8 and minCount 4 give 4, 5
			// or 6, and the last piece takes exactly what is left.
			int tempRange = count;
			if (tempRange > maxFloor)
			{
				tempRange = maxFloor;
			}

			if (qLoop != qCount - 1)
			{
				pieceCount = Random.Range(minCount, tempRange - 1);
			}
			else
			{
				pieceCount = count;
			}

			// When the number of regions found equals the pieces still to place, this piece takes
			// the whole range.
			if (blockCount == (qCount - qLoop))
			{
				pieceCount = tempRange;
			}
			Common.Log("lastTime " + qLoop + " L " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);
			List<PieceData> finalPath = null;
			while (true)
			{
				Common.Log("lastTime " + qLoop + " M " + (System.DateTime.Now - tempDateTime).TotalMilliseconds + " count " + tryCount2);
				// Each retry starts again from the chosen count, because SearchPath lowers
				// tempCount as it lays cells.
				tempCount = pieceCount;

				tryCount2++;

				// ダメな場所探し
				if(tryCount2 > 20)
				{
					break;
				}

				Common.Log("lastTime " + qLoop + " N " + (System.DateTime.Now - tempDateTime).TotalMilliseconds + " depth " + tempCount);
				// テンポラリーリストを作りなおす
				finalPath = null;
				// Makes a fresh copy of list, now holding the candidate's Count, so a failed
				// SearchPath leaves no marks. SearchPath then lays pieceCount cells from the
				// candidate, with EnableCount counting down to 0.
				CopyList(ref finalPath, ref list, type, width, height);

				// 検索する
				if (!SearchPath(index, ref finalPath, ref tempCount, type, width, height))
				{
					Debug.LogWarning(qLoop + " A-10 SearchPath " + tempCount);
					continue;
				}
				Common.Log("lastTime " + qLoop + " O " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

				// 生成の最後2個前で単独で埋まるチェック (まだ途中で失敗を吐いている為、必ずしも発見する訳ではなく、エラーをチェックし続ける事は避けられない)
				if (qCount - 2 == qLoop && CheckSinglePathBlock(ref finalPath, 3, null))
				{
					Common.LogWarning(qLoop + " A-16 ");
					continue;
				}

				Common.Log("lastTime " + qLoop + " P " + (System.DateTime.Now - tempDateTime).TotalMilliseconds + " minCount " + (minCount + 1));

				// 設定出来る場所のブロックのチェック単独のブロックや、全ブロックの深く潜れる個数がピースの個数以下である事のチェック
				int blockCount2 = 0;
				// Every free region left after this path must hold at least minCount + 1 cells.
				// The labels this writes into finalPath are not copied back.
				if (!CheckBlockCount(ref finalPath, null, minCount + 1, ref blockCount2))
				{
					continue;
				}
				Common.Log("lastTime " + qLoop + " Q " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);
				// 生成の最後2個前で単独で埋まるチェック (まだ途中で失敗を吐いている為、必ずしも発見する訳ではなく、エラーをチェックし続ける事は避けられない)
				if (qCount - 2 == qLoop && blockCount2 > 1)
				{
					Common.LogWarning(qLoop + " A-9 " + blockCount2 + " " + (qCount - qLoop));
					continue;
				}
				
				Common.Log("lastTime " + qLoop + " R " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

				Common.Log("lastTime " + qLoop + " S " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

				// Zero marks success for the check after the loop; running out of tries leaves it
				// at 21.
				tryCount2 = 0;
				break;
			}
			Common.Log("lastTime " + qLoop + " T " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);

			if (tryCount2 > 20)
			{
				continue;
			}

			Common.Log("lastTime " + qLoop + " U " + (System.DateTime.Now - tempDateTime).TotalMilliseconds);


			// ピースの個数をテンポラリーに設定
			list[index].Count = pieceCount;
			// 検索していたチェックパスを生成する対象のリストに反映させる
			ApplySearchPath(ref list, ref finalPath);
			count -= pieceCount;

			setFlag = true;
			randomList.Clear();
			qLoop++;
		}

		// Zero means every admitted cell is a piece or a path cell.
		if (count != 0)
		{
			Common.LogError(" A-8 " + count);
			return false;
		}

		return true;
	}
	/// <summary>
	/// Both lists must have the same length and order, as CopyList produces. Only EnableCount is
	/// copied.
	/// </summary>
	public void ApplySearchPath(ref List<PieceData> toList, ref List<PieceData> fromList)
	{
		for (int loop = 0; loop < fromList.Count; loop++)
		{
			toList[loop].EnableCount = fromList[loop].EnableCount;
		}
	}

	// 次に置けるかランダムチェックへ
	public bool CheckRandomSet(ref List<PieceData> list, ref List<int> randomList, ref int index, ref int randomSetIndex)
	{
		// Returns the first candidate that is still free and skips entries used since the list was
		// built. randomSetIndex gives its position so the caller can remove it, and both outputs
		// are -1 when none is free.
		randomSetIndex = -1;
		int candidate = 0;

		for (int loop = 0; loop < randomList.Count; loop++)
		{
			randomSetIndex = loop;
			candidate = randomList[randomSetIndex];

			// ピースも地点も無い時
			if (!list[candidate].CheckDrag())
			{
				index = candidate;
				return true;
			}
		}

		index = -1;
		randomSetIndex = -1;
		return false;
	}

	// 連続チェック
	public bool CheckContiguity(PieceData data)
	{
		// An occupied cell passes only when at least one neighbour is free; an empty cell always
		// passes.
		if (data.Count > 0)
		{
			if (data.LinkList.Count == 0)
			{
				return false;
			}

			bool hasFreeLink = false;
			for (int loop = 0; loop < data.LinkList.Count; loop++)
			{
				if (!data.LinkList[loop].CheckDrag())
				{
					hasFreeLink = true;
					break;
				}
			}

			if(!hasFreeLink)
			{
				return false;
			}
		}

		return true;
	}

	// リストコピー
	public void CopyList(ref List<PieceData> toList, ref List<PieceData> fromList, PieceManager.TYPE type, int width, int height)
	{
		PieceData pieceData = null;

		// New PieceData objects are made, so marks set on the copy never reach fromList. Links are
		// rebuilt because Copy does not carry LinkList.
		toList = new List<PieceData>();
		for (int loop = 0; loop < fromList.Count; loop++)
		{
			pieceData = new PieceData();
			pieceData.Copy(fromList[loop]);
			toList.Add(pieceData);
		}

		ApplyLink(ref toList, type, width, height);
	}

	// 一番深く潜れる階層を調べる
	public void GetMaxPath(bool flag, ref int maxFloor, int floor, int index, ref List<PieceData> list, PieceManager.TYPE type, int width, int height, int max)
	{
		// Depth-first search over chains of cells with Count 0 and EnableCount -1. Each call
		// copies the list, so PathCount marks hold only along the current chain, and a cell can be
		// reached again through another branch. maxFloor takes the floor of each chain end as the
		// search unwinds, and the search stops once it reaches max.
		List<PieceData> tempList = null;
		CopyList(ref tempList, ref list, type, width, height);

		// 深く潜れる階層の場所を記憶
		tempList[index].PathCount = floor;

		if (!tempList[index].CheckDrag())
		{
			// 自身が探索できる場所だったら
			for (int loop = 0; loop < tempList[index].LinkList.Count; loop++)
			{
				if (tempList[index].LinkList[loop].PathCount == -1
					&&
					tempList[index].LinkList[loop].Count == 0
					&&
					tempList[index].LinkList[loop].EnableCount == -1)
				{ 
					GetMaxPath(flag, ref maxFloor, floor + 1, tempList.IndexOf(tempList[index].LinkList[loop]), ref tempList, type, width, height, max);

					if (maxFloor >= max)
					{
						return;
					}
				}
			}
		}

		if (floor > maxFloor)
		{
			maxFloor = floor;
		}
	}

	// 一番深く潜れる階層を調べる
	public void GetMaxPath(bool flag, ref int maxFloor, int floor, int blockNumber, int index, ref List<PieceData> list, PieceManager.TYPE type, int width, int height, int max)
	{
		// Runs the same chain search but keeps to cells labelled blockNumber with EnableCount -1.
		// floor is recorded on entry, so a start cell outside the block still yields floor. With
		// flag true, the first call clears all PathCount marks on its copy.
		List<PieceData> tempList = null;

		if (floor > maxFloor)
		{
			maxFloor = floor;
		}

		// ブロック数だと。探しているブロックが途中で途切れる為、個数を下回る事になる。
		if (maxFloor >= max)
		{
			return;
		}

		// テンポラリーを作る
		CopyList(ref tempList, ref list, type, width, height);

		// ダミーは一回のみ作る
		if (flag)
		{
			for (int loop = 0; loop < tempList.Count; loop++)
			{
				tempList[loop].PathCount = -1;
			}

			flag = false;
		}

		// 深く潜る(自身を潜る)
		tempList[index].PathCount = floor;

		// ブロック数に設定したピースと同じ中を検索する
		if (tempList[index].BlockNumber == blockNumber)
		{
			// 自身が探索できる車線だったら
			for (int loop = 0; loop < tempList[index].LinkList.Count; loop++)
			{
				if (tempList[index].LinkList[loop].BlockNumber == blockNumber
					&&
					tempList[index].LinkList[loop].PathCount == -1
					&&
					tempList[index].LinkList[loop].EnableCount == -1
					&&
					maxFloor < max)
				{
					GetMaxPath(flag, ref maxFloor, floor + 1, blockNumber, tempList.IndexOf(tempList[index].LinkList[loop]), ref tempList, type, width, height, max);

					if (floor > maxFloor)
					{
						maxFloor = floor;
					}

					if (maxFloor >= max)
					{
						break;
					}
				}
			}
		}
	}

	// 探す
	public bool SearchPath(int index, ref List<PieceData> list, ref int depth, PieceManager.TYPE type, int width, int height)
	{
		// Picks a random free neighbour from which GetMaxPath finds a chain of at least depth,
		// counting the neighbour as 1. It gives that neighbour EnableCount depth - 1 and goes on
		// from it. depth is shared through the recursion, so a count of 3 marks cells 2, 1 and 0,
		// and the final call at depth 0 leaves its cell at -1, still free.
		int tempIndex = -1;

		List<int> randomList = new List<int>();

		for (int loop = 0; loop < list[index].LinkList.Count; loop++)
		{
			// ピースがないなら
			if (!list[index].LinkList[loop].CheckDrag())
			{
				tempIndex = list.IndexOf(list[index].LinkList[loop]);

				if (!randomList.Contains(tempIndex))
				{
					randomList.Add(tempIndex);
				}
			}
		}

		if (randomList.Count == 0)
		{
			return false;
		}

		while (true)
		{
			int maxFloor = 0;

			// どっちに深く潜れるか探す
			if (randomList.Count == 0)
			{
				Common.LogError("SearchPath A");
				return false;
			}

			tempIndex = -1;
			tempIndex = Random.Range(0, randomList.Count);
			tempIndex = randomList[tempIndex];

			if (tempIndex == -1)
			{
				Common.LogError("SearchPath B");
				return false;
			}
			randomList.Remove(tempIndex);

			// 調べて通らなかったらダメ
			GetMaxPath(true, ref maxFloor, 1, tempIndex, ref list, type, width, height, depth);
			if (maxFloor < depth)
			{
				continue;
			}

			break;
		}

		depth = depth - 1;
		list[tempIndex].EnableCount = depth;

		if (depth >= 0)
		{
			SearchPath(tempIndex, ref list, ref depth, type, width, height);
		}

		// The results of the recursive calls are ignored. Success is judged by the shared depth,
		// which stays above 0 when a deeper level found no free neighbour.
		if (depth > 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Asks PieceBase.ApplyLink for each cell's neighbour numbers and links the matching PieceData
	/// objects, skipping numbers that have no cell in list. It appends to LinkList, so it expects
	/// links that are still empty.
	/// </summary>
	public void ApplyLink(ref List<PieceData> list, PieceManager.TYPE type, int width, int height)
	{
		List<PieceBase.LinkData> pathList = new List<PieceBase.LinkData>();
		for (int loop = 0; loop < list.Count; loop++)
		{
			pathList.Clear();
			PieceBase.ApplyLink(ref pathList, type, list[loop].Number, width, height);
			for (int loop2 = 0; loop2 < pathList.Count; loop2++)
			{
				for (int loop3 = 0; loop3 < list.Count; loop3++)
				{
					if (list[loop3].Number == pathList[loop2].Number)
					{
						list[loop].LinkList.Add(list[loop3]);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Flood-fills the free cells into regions labelled 1, 2, ... in BlockNumber, which makes them
	/// count as used, and it changes list. A fill starts from any cell with a free neighbour,
	/// occupied or not. blockCount is added to, not reset, for each region that passes.
	/// </summary>
	public bool CheckBlockCount(ref List<PieceData> list, PieceData current, int minBlock, ref int blockCount)
	{
		int blockNumber = 1;
		int blockSize = 0;

		for (int loop = 0; loop < list.Count; loop++)
		{
			blockSize = 0;
			// A free cell with no free neighbour is a region of its own.
			if (CheckBlockCount(loop, ref list, blockNumber, ref blockSize, current) || !list[loop].CheckDrag())
			{
				blockNumber++;

				// blockSize counts the cells reached through links, so a single isolated cell
				// counts as 0 and fails any positive minBlock.
				if (blockSize < minBlock)
				{
					return false;
				}

				blockCount++;
			}
		}

		return true;
	}

	/// <summary>
	/// blockConti counts each labelled cell. The start cell is included only when a neighbour links
	/// back to it.
	/// </summary>
	private bool CheckBlockCount(int index, ref List<PieceData> list, int blockNumber, ref int blockConti, PieceData current)
	{
		bool hasFreeLink = false;
		int tempIndex = 0;

		for (int loop = 0; loop < list[index].LinkList.Count; loop++)
		{
			if (!list[index].LinkList[loop].CheckDrag())
			{
				list[index].LinkList[loop].BlockNumber = blockNumber;

				tempIndex = list.IndexOf(list[index].LinkList[loop]);
				blockConti += 1;

				CheckBlockCount(tempIndex, ref list, blockNumber, ref blockConti, current);

				hasFreeLink = true;
			}
		}

		return hasFreeLink;
	}

	// ピースが残せるかどうかを判定する物
	// 例 (2でブロック数で、一個だったら)
	// ブロックルール：[A] か [A][C]でブロックを作ってはならない
	//        [0]
	//       [A][B][C]
	//        [0]
	// ブロックルール：[A] か [A][C]でブロックを作ってならないのだけど、[B]はどっかに行けば良いので、[B]に移動すればブロックを作る必要はない
	//              ↓
	//        [0]   [0]      
	//       [A][B]   [0][0][0]
	//        [0]   [C][0][0]
	public bool CheckSinglePathBlock(ref List<PieceData> list, int blockCount, PieceData current)
	{
		// Counts free cells that have at most one free neighbour, treating current as free.
		// Returns true when that count reaches blockCount.
		int singleCount = 0;
		int freeLinkCount = 0;

		for (int loop = 0; loop < list.Count; loop++)
		{
			if (!list[loop].CheckDrag())
			{
				freeLinkCount = 0;

				for (int loop2 = 0; loop2 < list[loop].LinkList.Count; loop2++)
				{
					// ピースも地点もないなら
					if (!list[loop].LinkList[loop2].CheckDrag())
					{
						freeLinkCount++;
					}
					// ピースが残っていても、"記録したピースの場合は" 邪魔ではなくなる
					else if (current != null && current.Number == list[loop].LinkList[loop2].Number)
					{
						freeLinkCount++;
					}
				}

				// 単独か
				if (freeLinkCount <= 1)
				{
					singleCount++;
				}
			}
		}

		if (singleCount >= blockCount)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Labels each region of cells with Count 0, EnableCount -1 and BlockNumber below the offset,
	/// numbering from BlockNumberOffset. For each region, the longest chain GetMaxPath finds from
	/// any cell, capped at max, must be at least the region's size.
	/// </summary>
	public bool CheckBlock(ref List<PieceData> list, PieceManager.TYPE type, int width, int height, int max)
	{
		int blockNumber = BlockNumberOffset;
		int blockCount = 0;

		for (int loop = 0; loop < list.Count; loop++)
		{
			if (list[loop].BlockNumber < BlockNumberOffset && list[loop].Count == 0 && list[loop].EnableCount == -1)
			{
				blockCount = 0;

				CheckBlock(ref list, loop, blockNumber, ref blockCount);

				// An isolated cell gives blockCount 0 and is skipped. Two cells linked both ways
				// give 2, since the start is labelled when its neighbour links back.
				if (blockCount > 0)
				{
					int maxFloor = 0;

					for (int loop2 = 0; loop2 < list.Count; loop2++)
					{
						int maxFloor2 = 0;
						GetMaxPath(true, ref maxFloor2, 1, blockNumber, loop2, ref list, type, width, height, max);

						if (maxFloor2 > maxFloor)
						{
							maxFloor = maxFloor2;
						}
					}

					if (maxFloor < blockCount)
					{
						return false;
					}

					blockNumber++;
				}

				// Clears labels at or above the next unused number, while regions already checked
				// keep theirs.
				for (int loop2 = 0; loop2 < list.Count; loop2++)
				{
					if (list[loop2].BlockNumber >= blockNumber)
					{
						list[loop2].BlockNumber = 0;
					}
				}
			}
		}

		return true;
	}

	public void CheckBlock(ref List<PieceData> list, int index, int blockNumber, ref int blockConti)
	{
		int tempIndex = 0;
		for (int loop2 = 0; loop2 < list[index].LinkList.Count; loop2++)
		{
			if (list[index].LinkList[loop2].BlockNumber < BlockNumberOffset && list[index].LinkList[loop2].Count == 0 && list[index].LinkList[loop2].EnableCount == -1)
			{
				list[index].LinkList[loop2].BlockNumber = blockNumber;

				tempIndex = list.IndexOf(list[index].LinkList[loop2]);
				blockConti++;

				CheckBlock(ref list, tempIndex, blockNumber, ref blockConti);
			}
		}
	}
}
