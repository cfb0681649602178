namespace Plugins { }
