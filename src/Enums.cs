/*
 * Enumerates set types and the selectable pseudo-random number generators for results.
 */
using System;

[Serializable()] 
public enum SetsType { normal, scatter}

[Serializable()]
public enum pRNGs { RngNativeDotNet, RngMersenneTwister, RngCryptoServiceProvider }
