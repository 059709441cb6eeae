namespace BelvaRia
{
	/// <summary>
	/// Eine Ersetzung eines JcTextBuilder: der Suchtext wird durch den Wert ersetzt, den die
	/// Aktion (mit ihrem Parameter) liefert.
	/// </summary>
	public class JcTextReplacement
	{
		private string search;
		private string action;
		private string parameter;

		public JcTextReplacement(string search, string action, string parameter)
		{
			this.search = search;
			this.action = action;
			this.parameter = parameter;
		}

		public string Search
		{
			get {return search;}
		}

		public string Action
		{
			get {return action;}
		}

		public string Parameter
		{
			get {return parameter;}
		}
	}
}
