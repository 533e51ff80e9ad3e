/*
 * Holds one collision row: start times and durations for an effect, a sound and the collision
 * itself, plus a shape type with radius, length, angle and two rotation values. It also has
 * enum-typed target, generation and damage kind fields, damage numbers, hit effect and hit sound
 * data, a rolling_invincible flag and an add_effect_cmd string. Parse fills all of them from one
 * JSON object, and the two life-time properties add each start to its duration. The sphere, cone
 * and capsule builders turn shape_type and the size fields into a shape at a given position and
 * rotation. They return a default-constructed shape when shape_type names another kind.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;

// GENERATED AUTOMATICALLY FROM 'Assets/StreamingAssets/Table/collision.csv'

namespace Data
{
    [Serializable]
    public class Collision
    {
        /// <summary>
        /// id is a long rather than the int used by the other tables' ids, so values beyond the int
        /// range fit.
        /// </summary>
        [SerializeField]
        private long _id;
        public long id
        {
            get
            {
                return _id;
            }
            protected set
            {
                this._id = value;
            }
        }

        [SerializeField]
        private int _effect_id;
        public int effect_id
        {
            get
            {
                return _effect_id;
            }
            protected set
            {
                this._effect_id = value;
            }
        }

        [SerializeField]
        private float _effect_start;
        public float effect_start
        {
            get
            {
                return _effect_start;
            }
            protected set
            {
                this._effect_start = value;
            }
        }

        [SerializeField]
        private float _effect_duration;
        public float effect_duration
        {
            get
            {
                return _effect_duration;
            }
            protected set
            {
                this._effect_duration = value;
            }
        }

        [SerializeField]
        private string _sound_file;
        public string sound_file
        {
            get
            {
                return _sound_file;
            }
            protected set
            {
                this._sound_file = value;
            }
        }

        [SerializeField]
        private float _sound_start;
        public float sound_start
        {
            get
            {
                return _sound_start;
            }
            protected set
            {
                this._sound_start = value;
            }
        }

        [SerializeField]
        private float _collision_start;
        public float collision_start
        {
            get
            {
                return _collision_start;
            }
            protected set
            {
                this._collision_start = value;
            }
        }

        [SerializeField]
        private float _collision_duration;
        public float collision_duration
        {
            get
            {
                return _collision_duration;
            }
            protected set
            {
                this._collision_duration = value;
            }
        }

        /// <summary>
        /// Chooses which CreateShape method yields a real shape; the other builders fall back to
        /// their default constructors.
        /// </summary>
        [SerializeField]
        private CollisionShapeType _shape_type;
        public CollisionShapeType shape_type
        {
            get
            {
                return _shape_type;
            }
            protected set
            {
                this._shape_type = value;
            }
        }

        /// <summary>
        /// Radius for both the sphere and the capsule; the cone builder does not read it.
        /// </summary>
        [SerializeField]
        private float _shape_radius;
        public float shape_radius
        {
            get
            {
                return _shape_radius;
            }
            protected set
            {
                this._shape_radius = value;
            }
        }

        /// <summary>
        /// Length passed to the cone, and for a capsule the distance from its start point to its
        /// end point along the rotated +Z axis.
        /// </summary>
        [SerializeField]
        private float _shape_length;
        public float shape_length
        {
            get
            {
                return _shape_length;
            }
            protected set
            {
                this._shape_length = value;
            }
        }

        /// <summary>
        /// Handed unchanged to Cone3 as the third constructor argument.
        /// </summary>
        [SerializeField]
        private float _shape_cangle;
        public float shape_cangle
        {
            get
            {
                return _shape_cangle;
            }
            protected set
            {
                this._shape_cangle = value;
            }
        }

        [SerializeField]
        private float _shape_vrotate;
        public float shape_vrotate
        {
            get
            {
                return _shape_vrotate;
            }
            protected set
            {
                this._shape_vrotate = value;
            }
        }

        [SerializeField]
        private float _shape_hrotate;
        public float shape_hrotate
        {
            get
            {
                return _shape_hrotate;
            }
            protected set
            {
                this._shape_hrotate = value;
            }
        }

        [SerializeField]
        private CollisionTargetType _hit_target;
        public CollisionTargetType hit_target
        {
            get
            {
                return _hit_target;
            }
            protected set
            {
                this._hit_target = value;
            }
        }

        [SerializeField]
        private CollisionSpownType _hit_generation;
        public CollisionSpownType hit_generation
        {
            get
            {
                return _hit_generation;
            }
            protected set
            {
                this._hit_generation = value;
            }
        }

        [SerializeField]
        private Definition.DamageKindType _damage_kind;
        public Definition.DamageKindType damage_kind
        {
            get
            {
                return _damage_kind;
            }
            protected set
            {
                this._damage_kind = value;
            }
        }

        [SerializeField]
        private float _dam_edge;
        public float dam_edge
        {
            get
            {
                return _dam_edge;
            }
            protected set
            {
                this._dam_edge = value;
            }
        }

        [SerializeField]
        private float _damage_rate;
        public float damage_rate
        {
            get
            {
                return _damage_rate;
            }
            protected set
            {
                this._damage_rate = value;
            }
        }

        [SerializeField]
        private int _hit_effect_id;
        public int hit_effect_id
        {
            get
            {
                return _hit_effect_id;
            }
            protected set
            {
                this._hit_effect_id = value;
            }
        }

        [SerializeField]
        private float _hit_effect_start;
        public float hit_effect_start
        {
            get
            {
                return _hit_effect_start;
            }
            protected set
            {
                this._hit_effect_start = value;
            }
        }

        [SerializeField]
        private float _hit_effect_duration;
        public float hit_effect_duration
        {
            get
            {
                return _hit_effect_duration;
            }
            protected set
            {
                this._hit_effect_duration = value;
            }
        }

        [SerializeField]
        private string _hit_sound_id;
        public string hit_sound_id
        {
            get
            {
                return _hit_sound_id;
            }
            protected set
            {
                this._hit_sound_id = value;
            }
        }

        [SerializeField]
        private float _hit_sound_start;
        public float hit_sound_start
        {
            get
            {
                return _hit_sound_start;
            }
            protected set
            {
                this._hit_sound_start = value;
            }
        }

        /// <summary>
        /// Starts as true, but Parse always overwrites it, so the true value only remains for an
        /// instance built with the empty constructor and never parsed.
        /// </summary>
        [SerializeField]
        private bool _rolling_invincible = true;
        public bool rolling_invincible
        {
            get
            {
                return _rolling_invincible;
            }
            protected set
            {
                this._rolling_invincible = value;
            }
        }

        [SerializeField]
        private string _add_effect_cmd;
        public string add_effect_cmd
        {
            get
            {
                return _add_effect_cmd;
            }
            protected set
            {
                this._add_effect_cmd = value;
            }
        }

        public Collision()
        {
        }

        public Collision(string json, bool isFile = false) : this()
        {
            Parse(json, isFile);
        }

        public Collision(JsonData json) : this()
        {
            Parse(json);
        }

        /// <summary>
        /// isFile true means json is a file path; the file's text is read and then parsed like JSON
        /// text given directly.
        /// </summary>
        public void Parse(string json, bool isFile = false)
        {
            if (isFile)
            {
                StreamReader streamReader = new StreamReader(json);
                json = streamReader.ReadToEnd();
            }

            JsonData jsonData = JsonMapper.ToObject(json);

            Parse(jsonData);
        }

        /// <summary>
        /// id is cast to long, so the JSON value must be a long. Enum fields are read as ints and
        /// cast without a range check, so an unknown number becomes an unnamed enum value. Floats
        /// may be whole or fractional JSON numbers. The first bad key throws and leaves earlier
        /// fields set.
        /// </summary>
        public void Parse(JsonData json)
        {
            id = (long)json["id"];
            effect_id = (int)json["effect_id"];
            effect_start = (float)JsonNumber.ToDouble(json["effect_start"]);
            effect_duration = (float)JsonNumber.ToDouble(json["effect_duration"]);
            sound_file = (string)json["sound_file"];
            sound_start = (float)JsonNumber.ToDouble(json["sound_start"]);
            collision_start = (float)JsonNumber.ToDouble(json["collision_start"]);
            collision_duration = (float)JsonNumber.ToDouble(json["collision_duration"]);
            shape_type = (CollisionShapeType)(int)json["shape_type"];
            shape_radius = (float)JsonNumber.ToDouble(json["shape_radius"]);
            shape_length = (float)JsonNumber.ToDouble(json["shape_length"]);
            shape_cangle = (float)JsonNumber.ToDouble(json["shape_cangle"]);
            shape_vrotate = (float)JsonNumber.ToDouble(json["shape_vrotate"]);
            shape_hrotate = (float)JsonNumber.ToDouble(json["shape_hrotate"]);
            hit_target = (CollisionTargetType)(int)json["hit_target"];
            hit_generation = (CollisionSpownType)(int)json["hit_generation"];
            damage_kind = (Definition.DamageKindType)(int)json["damage_kind"];
            dam_edge = (float)JsonNumber.ToDouble(json["dam_edge"]);
            damage_rate = (float)JsonNumber.ToDouble(json["damage_rate"]);
            hit_effect_id = (int)json["hit_effect_id"];
            hit_effect_start = (float)JsonNumber.ToDouble(json["hit_effect_start"]);
            hit_effect_duration = (float)JsonNumber.ToDouble(json["hit_effect_duration"]);
            hit_sound_id = (string)json["hit_sound_id"];
            hit_sound_start = (float)JsonNumber.ToDouble(json["hit_sound_start"]);
            // The bool cast needs a JSON true or false; a number such as 0 or 1 throws.
            rolling_invincible = (bool)json["rolling_invincible"];
            add_effect_cmd = (string)json["add_effect_cmd"];
        }

        /// <summary>
        /// End of the collision window. Example: collision_start 0.2 and collision_duration 0.5
        /// give 0.7, in whatever unit the table uses.
        /// </summary>
        public float collision_life_time
        {
            get
            {
                return collision_start + collision_duration;
            }
        }

        /// <summary>
        /// Same sum for the effect: effect_start 1.0 plus effect_duration 0.25 gives 1.25.
        /// </summary>
        public float effect_life_time
        {
            get
            {
                return effect_start + effect_duration;
            }
        }

        /// <summary>
        /// Builds the sphere centred at Vector3.zero.
        /// </summary>
        public virtual Sphere3 CreateShapeSphere()
        {
            return CreateShapeSphere(Vector3.zero);
        }

        /// <summary>
        /// Returns new Sphere3() for any row that is not a sphere; otherwise it returns a sphere at
        /// position with radius shape_radius, e.g. position (1,0,0) with radius 2.
        /// </summary>
        public virtual Sphere3 CreateShapeSphere(Vector3 position)
        {
            // Only shape_type is compared, so a Cone or Capsule row gets an empty sphere even if
            // its shape_radius is set.
            if (shape_type != CollisionShapeType.Sphere)
            {
                return new Sphere3();
            }

            return new Sphere3(position, shape_radius);
        }
        public virtual Cylinder3 CreateShapeCylinder()
        {
            return new Cylinder3();
        }

        /// <summary>
        /// Uses position Vector3.zero and no rotation, so the cone direction is +Z.
        /// </summary>
        public virtual Cone3 CreateShapeCone()
        {
            return CreateShapeCone(Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Needs shape_type Cone, or a default Cone3 comes back. The cone gets position, the
        /// rotated +Z direction, shape_cangle and shape_length; a 90 degree turn about Y gives
        /// direction (1,0,0).
        /// </summary>
        public virtual Cone3 CreateShapeCone(Vector3 position, Quaternion rotation)
        {
            if (shape_type != CollisionShapeType.Cone)
            {
                return new Cone3();
            }

            // +Z is the unrotated forward axis that the rotation is applied to.
            Vector3 direction = new Vector3(0.0f, 0.0f, 1.0f);
            Matrix4x4 rotateMatrix = Matrix4x4.identity;
            // Zero translation and unit scale make the matrix a pure rotation, and MultiplyVector
            // ignores translation anyway, so the result equals rotation applied to (0,0,1).
            rotateMatrix.SetTRS(Vector3.zero, rotation, new Vector3(1.0f, 1.0f, 1.0f));
            direction = rotateMatrix.MultiplyVector(direction);

            direction.Normalize();

            // shape_cangle goes in as stored; no conversion between degrees and radians happens
            // here.
            return new Cone3(position, direction, shape_cangle, shape_length);
        }

        /// <summary>
        /// Same defaults as the cone overload: origin, no rotation, segment along +Z.
        /// </summary>
        public virtual Capsule3 CreateShapeCapsule()
        {
            return CreateShapeCapsule(Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Builds a capsule from position to position plus shape_length along the rotated +Z axis,
        /// with radius shape_radius; other shape types get a default Capsule3.
        /// </summary>
        public virtual Capsule3 CreateShapeCapsule(Vector3 position, Quaternion rotation)
        {
            if (shape_type != CollisionShapeType.Capsule)
            {
                return new Capsule3();
            }

            Vector3 direction = new Vector3(0.0f, 0.0f, 1.0f);
            Matrix4x4 rotateMatrix = Matrix4x4.identity;
            rotateMatrix.SetTRS(Vector3.zero, rotation, new Vector3(1.0f, 1.0f, 1.0f));
            direction = rotateMatrix.MultiplyVector(direction);

            // Unit length makes the distance from position to endPoint exactly shape_length.
            direction.Normalize();

            // Example: position (0,1,0), identity rotation and shape_length 3 give endPoint
            // (0,1,3).
            Vector3 endPoint = position + direction * shape_length;

            return new Capsule3(position, endPoint, shape_radius);
        }
    }
}
