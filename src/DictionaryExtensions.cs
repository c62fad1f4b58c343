/*
 * Adds List-style sort, search and removal to Dictionary by copying its pairs into a List and
 * working on that copy. The mutating methods then clear the dictionary and re-add the surviving
 * pairs in the list's order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class DictionaryExtensions {
	public static void Sort<TKey, TValue>(
		this Dictionary<TKey, TValue> dictionary,
		Comparison<KeyValuePair<TKey, TValue>> comparison) {
		var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
		list.Sort(comparison);
		dictionary.Clear();
		foreach (var kvp in list)
			dictionary.Add(kvp.Key, kvp.Value);
	}

	public static void Sort<TKey, TValue>(
		this Dictionary<TKey, TValue> dictionary,
		IComparer<KeyValuePair<TKey, TValue>> comparer) {
		var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
		list.Sort(comparer);
		dictionary.Clear();
		foreach (var kvp in list)
			dictionary.Add(kvp.Key, kvp.Value);
	}

	public static void Sort<TKey, TValue>(
        this Dictionary<TKey, TValue> dictionary,int index, int count,
        IComparer<KeyValuePair<TKey, TValue>> comparer) {
        var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
        // Only the range from index through index+count-1 of the copied pairs is sorted; pairs
        // outside it keep their prior order.
        list.Sort(index,count,comparer);
        dictionary.Clear();
        foreach (var kvp in list)
            dictionary.Add(kvp.Key, kvp.Value);
    }

	public static KeyValuePair<TKey, TValue> Find<TKey, TValue>(
		this Dictionary<TKey, TValue> dictionary,
		Predicate<KeyValuePair<TKey, TValue>> match) {
		var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
		// Returns default(KeyValuePair), with default key and value, when nothing matches.
		return list.Find(match);
	}

	/// <summary>
	/// Returns only the keys of the matching pairs, or an empty list when none match.
	/// </summary>
	public static List<TKey> FindAll<TKey, TValue>(
		this Dictionary<TKey, TValue> dictionary,
		Predicate<KeyValuePair<TKey, TValue>> match) {
		var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
		list = list.FindAll(match);
		var newList = new List<TKey>();
		foreach (var kvp in list) {
			newList.Add(kvp.Key);
		}
		return newList;
	}

	public static void RemoveAll<TKey, TValue>(
		this Dictionary<TKey, TValue> dictionary,
		Predicate<KeyValuePair<TKey, TValue>> match) {
		var list = new List<KeyValuePair<TKey, TValue>>(dictionary);
		// Matching pairs are dropped from the copy, and the dictionary is rebuilt from the pairs
		// that remain.
		list.RemoveAll(match);
		dictionary.Clear();
		foreach (var kvp in list) {
			dictionary.Add(kvp.Key, kvp.Value);
		}
	}
}
