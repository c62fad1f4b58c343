/*
 * Empty singleton with no members of its own.
 */
using UnityEngine;

public class SqliteHelper : Singleton<SqliteHelper>
{
}
