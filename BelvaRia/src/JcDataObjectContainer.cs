namespace BelvaRia
{
	/// <summary>
	/// Klasse Jc Container.
	/// </summary>
	public class JcDataObjectContainer
	{
		private JcDataClass dataObject;
        private object sourceParent;

		/// <summary>
		/// Konstruktor Jc Container.
		/// </summary>
		public JcDataObjectContainer(JcDataClass dataObject)
		{
			this.dataObject = dataObject;
		}

		/// <summary>
		/// Objekt in eigenschaft Jc Container.
		/// </summary>
		public JcDataClass DataObject
		{
			get { return this.dataObject; }
			set { this.dataObject = value; }
		}

		public override string ToString()
		{
			if(this.dataObject != null)
			{
				return this.dataObject.ToString();
			}
			else
			{
				return "Kein Objekt vorhanden";
			}
		}

        /// <summary>
        /// gibt das Quell-Element aus einer Anytree-Struktur-Ansicht an
        /// </summary>
        public object SourceParent
        {
            get { return this.sourceParent; }
            set { this.sourceParent = value; }
        }
	}
}
