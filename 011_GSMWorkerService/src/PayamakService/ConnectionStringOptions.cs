namespace PayamakService;

/// <summary>The SMS database's connection string (appsettings ConnectionStrings:Default), handed to the hubs and controllers.</summary>
public class ConnectionStringOptions
{
    public string Default { get; set; }
}
