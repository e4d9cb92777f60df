using System;
using System.Text;
using System.Data.OleDb;

namespace GardaLin.Core
{
	/// <summary>
	/// Objet de dictionnaire pour la gestion du multilangue.
	/// </summary>
	public class Dico : IDisposable
	{
		#region Variables privées

		// Connexion du dictionnaire
		private OleDbConnection _cnx = null;

		// Commande d'accès
		private OleDbCommand _cmd = null;

		#endregion

		#region Constructeur / Destructeur

		/// <summary>
		/// Constructeur.
		/// </summary>
		/// <param name="connectionString">Chaîne de connexion du dictionnaire.</param>
		public Dico(string connectionString)
		{
			_cnx = new OleDbConnection(connectionString);
			_cnx.Open();

			// A single command is reused for every lookup, so concurrent calls would overwrite
			// each other's parameter values.
			_cmd = _cnx.CreateCommand();
			_cmd.CommandText	= "SELECT Libelle FROM Libelles " + 
									"WHERE CodeText = ? AND CodeLangue = ?";		
			// OleDb binds "?" placeholders by position, so these must be added in the same order
			// as the WHERE clause.
			_cmd.Parameters.Add("CodeText", OleDbType.VarWChar, 25);
			_cmd.Parameters.Add("CodeLangue", OleDbType.VarWChar, 2);
			// Prepare needs the sizes set on the variable-length parameters above.
			_cmd.Prepare();
		}
		
		/// <summary>
		/// Destructeur.
		/// </summary>
		~Dico()
		{
			Dispose(false);
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Libération des ressources de l'objet.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Libération des ressources de l'objet.
		/// </summary>
		/// <param name="disposing">true si on a directement appelé la méthode
		/// Dispose (contrairement au destructeur).</param>
		public void Dispose(bool disposing)
		{
			// From the finalizer nothing is released, because the command and connection may
			// already be finalized.
			if(disposing)
			{
				if(_cmd != null)
				{
					_cmd.Dispose();
					_cmd = null;
				}
				if(_cnx != null)
				{
					_cnx.Dispose();
					_cnx = null;
				}
			}
		}

		#endregion

		#region Public

		/// <summary> 
		/// Retourne le libellé correspondant au texte passé en paramètre,
		/// dans la langue passée en paramètre.<br/>
		/// Si aucun libellé n'est trouvé, la fonction retourne codeText.
		/// </summary> 
		/// <param name="codeText">Clé du texte dont le libellé est souhaité. 
		/// Le premier caractère correspond à la racine.</param>
		/// <param name="codeLangue">Clé de la langue pour laquelle le libellé 
		/// est souhaité.</param>
		/// <returns>Chaîne de caractère désignant le libellé.</returns>
		public string GetLibelle(string codeText, string codeLangue)
		{
			// The first character is a prefix and only the rest is looked up, so a null or
			// one-character code is returned unchanged.
			if(codeText != null && codeText.Length > 1)
			{
				// Recherche du libellé
				string libelle = QueryLibelle(codeText.Substring(1), codeLangue);
				if(libelle != null)
				{
					return ProcessText(libelle, codeText[0]);
				}
			}
			// Also reached when no row matches or its label is null.
			return codeText;
		}

		#endregion

		#region Private

		/// <summary> 
		/// Assure l'exécution de la requête SQL qui permet
		/// de récupérer le libellé. 
		/// </summary>
		/// <param name="codeText">Clé du texte dont le libellé est souhaité. </param>
		/// <param name="codeLangue">Clé de la langue pour laquelle le libellé 
		/// est souhaité.</param>
		private string QueryLibelle(string codeText, string codeLangue)
		{
			// Remplissage des paramètres
			_cmd.Parameters[0].Value = codeText;
			_cmd.Parameters[1].Value = codeLangue;

			// Retourne le résultat (null si aucune ligne ou si le libellé est DBNull)
			return _cmd.ExecuteScalar() as string;
		}

		/// <summary> 
		/// Applique les traitements d'élimination des hotkeys et de
		/// remplacement des fins de ligne au texte passé en paramètre.
		/// </summary> 
		/// <param name="text">Texte à traiter.</param>
		/// <param name="codePrefix">Caractère de préfixe de code texte.
		/// </param>
		private string ProcessText(string text, char codePrefix)
		{
			// Les libellés traduisibles sont gérés un peu différemment 
			// au niveau des hotkey.
			if(codePrefix != '#')
			{
				// Only codes not prefixed with '#' lose their hotkey ampersands.
				text = RemoveHotKey(text);
			}
			return ReplaceLf(text);
		}

		/// <summary> 
		/// Elimine les caractères hotkey.
		/// </summary> 
		/// <param name="text">Texte à traiter.</param>
		private static string RemoveHotKey(string text)
		{
			StringBuilder sb = new StringBuilder();
			bool isHotKey = false;
			for(int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if(c == '&')
				{
					// A second consecutive ampersand restores the escaped pair, so "&&" stays "&&"
					// while a lone "&" is dropped. For example, "&Fichier" gives "Fichier" and
					// "A&&&B" gives "A&&B".
					if(isHotKey)
					{
						sb.Append("&&");
						isHotKey = false;
					}
					else
					{
						isHotKey = true;
					}
				}
				else
				{
					sb.Append(c);
					isHotKey = false;
				}
			}
			return sb.ToString();
		}

		/// <summary> 
		/// Remplace les terminaison de ligne personnalisées par la bonne
		/// combinaison de caractères dans le cadre d'affichage Windows.
		/// </summary> 
		/// <param name="text">Texte à traiter.</param>
		private static string ReplaceLf(string text)
		{
			return text.Replace("(vbLf)", "\r\n");
		}

		#endregion
	}
}
