namespace BelvaRia.controls
{
	/// <summary>
	/// Test-Combo auf Basis von C1Combo.
	/// </summary>
	class ClassTestCombo:C1.Win.C1List.C1Combo
	{
		/// Konstruktor

		public ClassTestCombo()
		{

		}
	}
}
