/*
 * The doll seller's saved part; it holds no fields yet and serves only its observers.
 */
using System;
using Zendanor.Core;

namespace Zendanor.Data
{
	[Serializable]
	public class DollSellerData : ObservableGenericBase<DollSellerData>
	{
		public DollSellerData()
		{
		}
	}
}
