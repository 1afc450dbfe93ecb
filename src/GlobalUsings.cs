// LogHelper and JsonHelper are used unqualified across the project.
global using ValvaTo.Helper.Log;
