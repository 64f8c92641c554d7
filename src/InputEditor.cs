/*
 * Picks the first unused numbered CSV name under the game's QuestionDataList resources folder,
 * then appends text to that file one call at a time. init must run before write, because write
 * builds its path from the chosen name.
 */
using UnityEngine;
using System.IO;

public class InputEditor{
	string m_EditorName = string.Empty;

	/// <summary>
	/// 新規に作成するCSVファイルの名前を決める
	/// </summary>
	public void init()
	{
		// Indices run from 000 to 999; if all thousand files already exist, the name stays empty.
		for( int i = 0; i < 1000; ++i )
		{
			FileInfo fileInfo = new FileInfo(Application.dataPath + "/Game/Resources/QuestionDataList/QuestionDataList" + i.ToString("D3") + "_QuestionDataList" + i.ToString("D3") + "_param.csv" );
			
			if( fileInfo.Exists == false)
			{
				m_EditorName = "QuestionDataList" + i.ToString("D3") + "_QuestionDataList" + i.ToString("D3") + "_param.csv";
				break;
			}
		}
	}

	public void write( string text, bool linefeed = true )
	{
		FileInfo fileInfo = new FileInfo(Application.dataPath + "/Game/Resources/QuestionDataList/" + m_EditorName );
		
		// Writer
		StreamWriter writer = fileInfo.AppendText();
		
		//append text
		if( linefeed )
		{
			writer.WriteLine( text );
		}
		else
		{
			writer.Write(text );			
		}

		writer.Flush();
		writer.Close();
	}
}
