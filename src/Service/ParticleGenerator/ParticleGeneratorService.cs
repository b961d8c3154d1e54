/*
 * While active, samples random blocks around the player on every fifth tick of the time controller
 * and shows torch, furnace or lava particles where a block reports a particle property. Particles
 * come from IParticleFactory, are placed at the centre of their block and played, and are handed
 * back to the factory cache by a delayed action once their effect has run. A dictionary keyed by
 * position tracks the live particles, caps them at 20 and prevents two at one spot; the tick, the
 * delayed destroy and Dispose use it only under a lock.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Particles;
using Planet.Tools.Map;
using Planet.View.Particle;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.Service.ParticleGenerator
{
    public class ParticleGeneratorService : TestableComponent, IParticleGeneratorService
    {
        private const int CountBlocksForCheckParticleGenerate = 50;
        private const int DistanceFromPlayerForCheckGenerateParticle = 8;

        private readonly ITimeController _timeController;
        private readonly IMap _map;
        private readonly IPlayerController _playerController;
        private readonly IParticleFactory _particleFactory;
        private readonly IDelayedStartLauncher _delayedStartLauncher;

        private readonly System.Random _rnd = new System.Random();
        /// <summary>
        /// Live particles keyed by world position; the tick adds entries, DestroyParticle and
        /// Dispose remove them.
        /// </summary>
        private readonly Dictionary<Vector3, IParticle> _activeParticlePositions = new Dictionary<Vector3, IParticle>();

        private bool _active;

        public ParticleGeneratorService([Specify(Path = "Scripts")]
                                        TestableGameObject obj,
                                        ITimeController timeController,
                                        IMap map,
                                        IPlayerController playerController,
                                        IParticleFactory particleFactory,
                                        IDelayedStartLauncher delayedStartLauncher) : base(obj)
        {
            _timeController = timeController;
            _map = map;
            _playerController = playerController;
            _particleFactory = particleFactory;
            _delayedStartLauncher = delayedStartLauncher;
        }

        private static readonly Vector3 HalfOne = new Vector3(0.5f, 0.5f, 0.5f);

        private void TimeControllerOnTick()
        {
            // Work runs only when the tick count is a multiple of 5.
            if (_timeController.Ticks%5 != 0)
                return;

            for (int i = 0; i < CountBlocksForCheckParticleGenerate; i++)
            {
                // Next(-8, 9) excludes 9, so each axis offset is -8 to 8; with the player at X 100
                // the sample X is 92 to 108.
                var x = _playerController.Position3I.X + _rnd.Next(-DistanceFromPlayerForCheckGenerateParticle, DistanceFromPlayerForCheckGenerateParticle + 1);
                var y = _playerController.Position3I.Y + _rnd.Next(-DistanceFromPlayerForCheckGenerateParticle, DistanceFromPlayerForCheckGenerateParticle + 1);
                var z = _playerController.Position3I.Z + _rnd.Next(-DistanceFromPlayerForCheckGenerateParticle, DistanceFromPlayerForCheckGenerateParticle + 1);

                var pos = new Vector3i(x, y, z);
                var block = _map.GetBlock(pos.X, pos.Y, pos.Z);

                if (block == null)
                    continue;

                ParticleProperty particleProperty = block.GetParticleProperty(_map, pos);
                if (particleProperty == null)
                    continue;

                // Adds 0.5 on each axis to move from the block corner to its centre; this position
                // is the dictionary key.
                var p = particleProperty.Position + HalfOne;
                lock (_activeParticlePositions)
                {
                    // Either case ends the whole pass, so no further blocks are sampled on this
                    // tick.
                    if (_activeParticlePositions.Count >= 20 || _activeParticlePositions.ContainsKey(p))
                        break;
                }

                IParticle particle;
                switch (particleProperty.Type)
                {
                    case ParticleType.Torch:
                        particle = _particleFactory.CreateTorchParticle();
                        break;
                    case ParticleType.Furnace:
                        particle = _particleFactory.CreateFurnaceParticle();
                        break;
                    case ParticleType.Lava:
                        particle = _particleFactory.CreateLavaParticle();
                        break;
                    default:
                        // A particle type other than these three throws out of the tick handler.
                        throw new ArgumentOutOfRangeException();
                }

                // A particle already destroyed is neither placed nor tracked.
                if (particle.IsDestroyed)
                    continue;
                particle.Position = p;
                particle.Rotation = particleProperty.Rotation;
                particle.ParticleSystems[0].Play();
                // Delay is the first system's duration plus one second, in milliseconds: a
                // 2-second effect is returned after 3000 ms.
                _delayedStartLauncher.PerformAction(() => DestroyParticle(particle), (int)((particle.ParticleSystems[0].duration + 1) * 1000), true);

                lock (_activeParticlePositions)
                {
                    _activeParticlePositions.Add(particle.Position, particle);                    
                }
                
            }
        }

        private void DestroyParticle(IParticle particle)
        {
            lock (_activeParticlePositions)
            {
                // A destroyed particle is not put back into the cache.
                if (particle.IsDestroyed)
                    return;
                _activeParticlePositions.Remove(particle.Position);
                _particleFactory.PutToCache(particle);
            }
        }

        public void Activate()
        {
            // Repeat calls are ignored so the tick handler is never subscribed twice.
            if (_active)
                return;
            _timeController.Tick += TimeControllerOnTick;
            _active = true;
        }

        public void Deactivate()
        {
            _active = false;
            _timeController.Tick -= TimeControllerOnTick;
        }

        public void Dispose()
        {
            Deactivate();
            // Stops the launcher before the remaining particles are returned here and the
            // dictionary is emptied.
            _delayedStartLauncher.StopAll();
            lock (_activeParticlePositions)
            {
                foreach (var activePosition in _activeParticlePositions)
                {
                    if (activePosition.Value.IsDestroyed)
                        continue;
                    var particle = activePosition.Value;
                    _particleFactory.PutToCache(particle);
                }
                _activeParticlePositions.Clear();
            }
        }        
    }
}
