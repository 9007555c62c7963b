/*
 * Supplies the lower-cased NullAdHandler type name as the null identifier for a factory of
 * IAdHandler services.
 */
using System;
using UnityEngine;
using WelbeVel.Common.Impl;

namespace WelbeVel.Ads.Api
{
	public class AdHandlerFactory : DefaultFactoryBase<IAdHandler>, IAdHandlerFactory
	{
		private string _nullAdHandler;


		public AdHandlerFactory()
		{
			_nullAdHandler = typeof( NullAdHandler ).Name.ToLower();
		}


		public override string GetNullIdentifier()
		{
			return _nullAdHandler;
		}
	}
}
