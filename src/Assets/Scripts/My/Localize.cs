/*
 * Translates a string by row lookup in a tab-separated table loaded on first use; turned off,
 * missing row or no matching language returns the text unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//文字列を今の言語（LanguageData）の訳にする。訳の表は Resources の data/localize
//（タブ区切り、1行目は言語名、1列目が元の日本語。訳のない文字列はそのまま返す）
public static class Localize {

	private static bool enable = true;
	private static SystemLanguage[] langs;
	private static Dictionary<string, string[]> table;

	//オンオフ（ストーリーは自分で訳を持つので切る）
	public static void Enable(bool b){
		enable = b;
	}

	public static string GetLocalize(string text){
		if(!enable){
			return text;
		}
		if(table == null){
			load();
		}
		string[] row;
		if(!table.TryGetValue(text, out row)){
			return text;
		}
		// Column 0 is the source text and is skipped; the first column whose language matches
		// wins.
		for(int i = 1; i < langs.Length; i++){
			if(LanguageData.IsLaunguage(langs[i])){
				return row[i];
			}
		}
		return text;
	}

	private static void load(){
		string[] lines = new MyWork().loadRText("data/localize").Replace("\r", "").Trim('\n').Split('\n');
		string[] head = lines[0].Split('\t');
		langs = new SystemLanguage[head.Length];
		for(int i = 0; i < head.Length; i++){
			langs[i] = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), head[i]);
		}
		table = new Dictionary<string, string[]>();
		for(int i = 1; i < lines.Length; i++){
			// Literal \n pairs in the file become newlines; a repeated key keeps the later row.
			string[] cells = lines[i].Replace("\\n", "\n").Split('\t');
			table[cells[0]] = cells;
		}
	}
}
