using System.IO;
using System.Linq;
using System.Data.SQLite;
using T3Models;

namespace CareTaker
{
   public class Checker
   {
       /// <summary>
       /// Stores one feedback row; the values are passed as parameters rather than joined into the
       /// SQL text.
       /// </summary>
       public static void RegisterComment(string email,string subject,string comment,string username)
       {
           
           DataConnection.Connection.Open();
           // Values are bound by parameter name, so adding them in a different order from the
           // column list still fills the right columns. The shared command's earlier parameters
           // are cleared first, and a failed insert still closes the connection.
           try
           {
               DataConnection.Command.CommandText= "insert into comments (username, email, subject, comment) values (@username ,@email, @subject, @comment)";
               DataConnection.Command.Parameters.Clear();
               DataConnection.Command.Parameters.AddWithValue("@email",email);
               DataConnection.Command.Parameters.AddWithValue("@subject",subject);
               DataConnection.Command.Parameters.AddWithValue("@comment",comment);
               DataConnection.Command.Parameters.AddWithValue("@username",username);
               DataConnection.Command.ExecuteNonQuery();
           }
           finally
           {
               DataConnection.Connection.Close();
           }

       }

       public static bool CheckDataBaseExistence()
       {
           // The relative path resolves against the process's current working directory, not the
           // executable's folder.
           return File.Exists(Path.Combine("data", "mainDatabase.db"));
       }

       public static bool CheckSoundsExistence()
       {
           // The same relative files that SoundsPlayer plays.
           string[] sounds = { "pause", "resume", "type", "end", "restart", "error", "notify", "stop" };
           return sounds.All(s => File.Exists(Path.Combine("sounds", s + ".wav")));
       }

       public static bool CheckDictionaryExistence()
       {
           return File.Exists(Path.Combine(DataConnection.DataFolder, "words.dat"));
       }
       
       /// <summary>
       /// Gives the data folder the shipped database and dictionary where they are missing; an
       /// existing database is left as it is.
       /// </summary>
       public static void ReWriteMissingResources()
       {
           CheckSoundsExistence();
           Directory.CreateDirectory(DataConnection.DataFolder);
           string database = Path.Combine(DataConnection.DataFolder, "maindatabase.db");
           if (CheckDataBaseExistence() && !File.Exists(database))
           {
               File.Copy(Path.Combine("data", "mainDatabase.db"), database);
           }
           if (!CheckDictionaryExistence())
           {
               File.Copy(Path.Combine("data", "words.dat"), Path.Combine(DataConnection.DataFolder, "words.dat"));
           }
       }

       public static void RegisterEvent()
       { 
       
       }
   }
}
