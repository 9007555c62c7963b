/*
 * Supplies the lower-cased NullAdNetwork type name as the null identifier and initializes
 * looked-up networks.
 */
using System;
using UnityEngine;
using WelbeVel.Common.Impl;

namespace WelbeVel.Ads.Api
{
	public class AdNetworkFactory : DefaultFactoryBase<IAdNetwork>, IAdNetworkFactory
	{
		private string _nullNetwork;


		public AdNetworkFactory()
		{
			_nullNetwork = typeof( NullAdNetwork ).Name.ToLower();
		}


		public override string GetNullIdentifier()
		{
			return _nullNetwork;
		}


		public override IAdNetwork GetService( string description, params object[] parameters )
		{
			var network = base.GetService( description );

			// Networks implementing IAdNetworkInit receive the parameters through Init; the base
			// lookup gets the description alone.
			var initNetwork = network as IAdNetworkInit;
			if ( initNetwork != null )
				initNetwork.Init( parameters );

			return network;
		}
	}
}
