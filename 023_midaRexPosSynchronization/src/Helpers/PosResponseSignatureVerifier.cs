/*
 * Checks the signature carried in message headers against the main server's public key. It reports
 * the first problem as a text message, and null means the body is accepted. CheckSignature
 * validates the headers, then obtains a verifier from TryGetSignatureVerifier. That method reuses
 * the key cached in PosServerState, or fetches a new one from the card server settings source when
 * none is cached or the header's key hash differs. A newly fetched key is stored in the shared
 * state and, if a settings service was supplied, persisted through it.
 */
using System;
using System.Collections.Generic;
using midaRex.Pos.Common.Services;
using Quarimex.Pos.Domain;
using jalneLio.Common;
using jalneLio.Common.Logging;
using RabbitMqClient;

namespace midaRex.Pos.Synchronization.Helpers
{
	public sealed class PosResponseSignatureVerifier
	{
		private readonly PosServerState posServerState;
		private readonly ICardServerSettingsSource cardServerSettingsSource;
		private readonly IPosSettingsService? posSettingsService;

		public PosResponseSignatureVerifier(PosServerState posServerState, ICardServerSettingsSource cardServerSettingsSource, IPosSettingsService? posSettingsService = null)
		{
			this.posServerState = posServerState;
			this.cardServerSettingsSource = cardServerSettingsSource;
			this.posSettingsService = posSettingsService;
		}

		public string? CheckSignature(byte[] body, IDictionary<string, object>? headers)
		{
			var headersCheckError = CheckSignatureHeaders(headers, out var signature, out var publicKeyHash);
			if (headersCheckError != null)
				return headersCheckError;

			var rsaVerifierError = TryGetSignatureVerifier(publicKeyHash, out var signatureVerifier);
			if (rsaVerifierError != null)
				return rsaVerifierError;

			if (!signatureVerifier.CanVerify)
				return "Signature verifier is not initialized.";

			// A freshly fetched key can still differ from the one named in the packet, and that
			// case is rejected here.
			if (!signatureVerifier.VerifyKeyHash(publicKeyHash))
				return $"Packet key hash '{publicKeyHash}' differs from the stored key hash '{signatureVerifier.KeyHash}'.";

			if (!signatureVerifier.Verify(body, signature))
				return "Signature verification failed.";

			return null;
		}

		public string? TryGetSignatureVerifier(int publicKeyHash, out jalneLio.Common.SecurityHelper.RsaVerifier rsaVerifier)
		{
			rsaVerifier = null;
			// Comparing with the cached hash means a new key is fetched once and then reused for
			// later messages carrying the same hash.
			if (this.posServerState.MainToPosRmqMessagePublicKey == null || publicKeyHash != this.posServerState.MainToPosRmqMessagePublicKeyHash)
			{
				string publicKey = this.cardServerSettingsSource.TryGetMainToPosRmqMessagePublicKey();
				if (string.IsNullOrWhiteSpace(publicKey))
					return "Failed to get or got an empty public key from Main server.";

				this.posServerState.MainToPosRmqMessagePublicKey = publicKey;
				this.posSettingsService?.UpdateMainToPosRmqMessagePublicKey(publicKey);
			}
			rsaVerifier = new jalneLio.Common.SecurityHelper.RsaVerifier(this.posServerState.MainToPosRmqMessagePublicKey);
			return null;
		}

		private static string? CheckSignatureHeaders(IDictionary<string, object>? headers, out byte[] signature, out int publicKeyHash)
		{
			// Out values are set first so they are defined on every early return.
			signature = Array.Empty<byte>();
			publicKeyHash = 0;

			if (headers == null || !headers.TryGetValue(RabbitMqConsts.HeaderKeyResponseSignature, out var signatureObj))
				return "Signature is not provided.";

			if (signatureObj is byte[] signatureData && signatureData.Length > 0)
			{
				signature = signatureData;
			}
			else
			{
				return "Wrong type of signature or signature is empty.";
			}

			if (!headers.TryGetValue(RabbitMqConsts.HeaderKeyPublicKeyHash, out var objKeyHash))
				return "Public key hash is not provided.";

			// The hash must be a boxed int; any other numeric type is rejected.
			if (!(objKeyHash is int keyHash))
				return "Wrong type of public key hash.";

			publicKeyHash = keyHash;

			if (publicKeyHash == 0)
				return "Public key hash is zero.";

			return null;
		}
	}
}
