/*
 * Contract whose Create method returns a Guid value.
 */
using System;

namespace Bellavex.Restoran.Contracts;

public interface IGuidGenerator
{
    public Guid Create();
}
