// Replacement for SimpleSQL's SimpleSQLManager: opens the save file Android.local.sys in sDataPath through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		public const string FileName = "Android.local.sys";

		public string sDataPath = "";

		private SqliteConnection connection;
		private SqliteTransaction transaction;

		public bool IsInTransaction
		{
			get { return transaction != null; }
		}

		public void BeginTransaction()
		{
			transaction = Open().BeginTransaction();
		}

		public void Commit()
		{
			transaction.Commit();
			transaction = null;
		}

		public int Execute(string query, params object[] args)
		{
			using (SqliteCommand command = Command(query, args))
			{
				return command.ExecuteNonQuery();
			}
		}

		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			List<T> rows = new List<T>();
			using (SqliteCommand command = Command(query, args))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					T row = new T();
					for (int i = 0; i < reader.FieldCount; i++)
					{
						if (!reader.IsDBNull(i))
						{
							SetMember(row, reader.GetName(i), reader.GetValue(i));
						}
					}
					rows.Add(row);
				}
			}
			return rows;
		}

		private static void SetMember(object row, string column, object value)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
			Type type = row.GetType();
			FieldInfo field = type.GetField(column, flags);
			if (field != null)
			{
				field.SetValue(row, Convert.ChangeType(value, Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType));
				return;
			}
			PropertyInfo property = type.GetProperty(column, flags);
			if (property != null && property.CanWrite)
			{
				property.SetValue(row, Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType), null);
			}
		}

		private SqliteCommand Command(string query, object[] args)
		{
			SqliteCommand command = Open().CreateCommand();
			command.Transaction = transaction;
			command.CommandText = query;
			foreach (object arg in args)
			{
				command.Parameters.Add(new SqliteParameter { Value = arg });
			}
			return command;
		}

		// Opened on first use: LocalDB sets sDataPath in its own Awake.
		private SqliteConnection Open()
		{
			if (connection != null)
			{
				return connection;
			}
			string path = Path.Combine(sDataPath, FileName);
			bool isNew = !File.Exists(path);
			if (isNew && sDataPath != "")
			{
				Directory.CreateDirectory(sDataPath);
			}
			connection = new SqliteConnection("Data Source=" + path);
			connection.Open();
			// SimpleSQL copies a database file bundled with the game. This stub instead builds a
			// missing save file by running SaveTemplate.Schema once, so every table but info
			// starts empty.
			if (isNew)
			{
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = SaveTemplate.Schema;
					command.ExecuteNonQuery();
				}
			}
			return connection;
		}

		void OnDestroy()
		{
			if (connection != null)
			{
				connection.Close();
				connection = null;
				transaction = null;
			}
		}
	}
}
