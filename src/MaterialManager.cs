/*
 * Recolours a car's body material, either at once or by tweening with HOTween from the body's
 * current shader values toward those of a chosen material; it also swaps the vinyl texture and
 * hands disk changes to the car. The static entry points go through the instance registered in
 * Awake, so a MaterialManager must exist in the scene. Changes pass through the public fields:
 * UpdateValues fills them from a material, tweens move them, and Change writes them into the body
 * material.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class MaterialManager : MonoBehaviour
{
    /// <summary>
    /// Shared by every tween started here, so all properties of one colour change finish together.
    /// </summary>
    public static float duration = 0.5f;

    private static MaterialManager Instance { get; set; }
    public static EaseType easeType;

    private CarResources carResources;
    [System.NonSerialized]
    public Color color;
    [System.NonSerialized]
    public Color candyColor;
    [System.NonSerialized]
    public float specPower;
    [System.NonSerialized]
    public Color specColor;
    [System.NonSerialized]
    public float fresnelPower;
    [System.NonSerialized]
    public float fresnelScale;
    [System.NonSerialized]
    public float colorFresnelPower;
    [System.NonSerialized]
    public float colorFresnelScale;
    [System.NonSerialized]
    public float reflectionPower;
    [System.NonSerialized]
    public float metallPower;

    /// <summary>
    /// Tweens of the change in progress; a new change kills them first so two changes never drive
    /// the same fields.
    /// </summary>
    readonly List<Tweener> tweeners = new List<Tweener>();

    public static void ChangeColorAnimating( CarResources car, Material mat, bool force )
    {
        if( force )
        {
            // force copies the target values in one step; otherwise each differing property is
            // tweened over duration seconds.
            Instance.ChangeColorImmediateInstance( car, mat );
        }
        else
        {
            Instance.ChangeColorAnimatingInstance( car, mat );
        }
    }

    public static void ChangeVynil( CarResources car, Texture2D texture )
    {
        Instance.ChangeVynilInstance( car, texture );
    }

    public static void ChangeDisk( CarResources car, Transform prefab )
    {
        // Goes straight to the car and does not need the instance.
        car.UpdateDisks( prefab );
    }

    /// <summary>
    /// Reads each property the material has into the matching field; fields for missing properties
    /// keep their previous values.
    /// </summary>
    void UpdateValues( Material mat )
    {
        if( mat.HasProperty( "_Color" ) )
        {
            color = mat.GetColor( "_Color" );
        }

        if( mat.HasProperty( "_CandyColor" ) )
        {
            candyColor = mat.GetColor( "_CandyColor" );
        }

        if( mat.HasProperty( "_SpecPower" ) )
        {
            specPower = mat.GetFloat( "_SpecPower" );
        }

        if( mat.HasProperty( "_SpecColor" ) )
        {
            specColor = mat.GetColor( "_SpecColor" );
        }

        if( mat.HasProperty( "_Fresnel_pow" ) )
        {
            fresnelPower = mat.GetFloat( "_Fresnel_pow" );
        }

        if( mat.HasProperty( "_Fresnel_scale" ) )
        {
            fresnelScale = mat.GetFloat( "_Fresnel_scale" );
        }

        if( mat.HasProperty( "_CFresnel_pow" ) )
        {
            colorFresnelPower = mat.GetFloat( "_CFresnel_pow" );
        }

        if( mat.HasProperty( "_CFresnel_scale" ) )
        {
            colorFresnelScale = mat.GetFloat( "_CFresnel_scale" );
        }

        if( mat.HasProperty( "_Reflection_pow" ) )
        {
            reflectionPower = mat.GetFloat( "_Reflection_pow" );
        }

        if( mat.HasProperty( "_Metall_pow" ) )
        {
            metallPower = mat.GetFloat( "_Metall_pow" );
        }
    }

    /// <summary>
    /// Writes every field into the current car's body material, skipping properties that material
    /// lacks. Runs on each update of the colour tween, or once for an immediate change.
    /// </summary>
    void Change()
    {
        Material mat = carResources.bodyMaterial;
        UpdateMaterial( mat, "_Color", ref color );
        UpdateMaterial( mat, "_CandyColor", ref candyColor );
        UpdateMaterial( mat, "_SpecPower", ref specPower );
        UpdateMaterial( mat, "_SpecColor", ref specColor );
        UpdateMaterial( mat, "_Fresnel_pow", ref fresnelPower );
        UpdateMaterial( mat, "_Fresnel_scale", ref fresnelScale );
        UpdateMaterial( mat, "_CFresnel_pow", ref colorFresnelPower );
        UpdateMaterial( mat, "_CFresnel_scale", ref colorFresnelScale );
        UpdateMaterial( mat, "_Reflection_pow", ref reflectionPower );
        UpdateMaterial( mat, "_Metall_pow", ref metallPower );
    }

    void UpdateMaterial( Material mat, string propName, ref Color prop )
    {
        if( mat.HasProperty( propName ) )
        {
            mat.SetColor( propName, prop );
        }
    }

    void UpdateMaterial( Material mat, string propName, ref float prop )
    {
        if( mat.HasProperty( propName ) )
        {
            mat.SetFloat( propName, prop );
        }
    }

    /// <summary>
    /// Killing leaves the fields wherever the tweens had got to; the next change re-reads them from
    /// the body material anyway.
    /// </summary>
    void KillTweeners()
    {
        foreach( Tweener tweener in tweeners )
        {
            tweener.Kill();
        }

        tweeners.Clear();
    }

    void ChangeColorAnimatingInstance( CarResources car, Material mat )
    {
        // Stopping old tweens before UpdateValues makes the new tweens start from what the body
        // currently shows, e.g. halfway through a previous fade.
        KillTweeners();
        carResources = car;

        Material bodyMat = carResources.bodyMaterial;
        UpdateValues( bodyMat );

        // The string names must match the field names above, because HOTween finds the tweened
        // member by name.
        AddTweener( mat, "candyColor", "_CandyColor", ref candyColor );
        AddTweener( mat, "specPower", "_SpecPower", ref specPower );
        AddTweener( mat, "specColor", "_SpecColor", ref specColor );
        AddTweener( mat, "fresnelPower", "_Fresnel_pow", ref fresnelPower );
        AddTweener( mat, "fresnelScale", "_Fresnel_scale", ref fresnelScale );
		AddTweener( mat, "colorFresnelPower", "_CFresnel_pow", ref colorFresnelPower );
		AddTweener( mat, "colorFresnelScale", "_CFresnel_scale", ref colorFresnelScale );
		AddTweener( mat, "reflectionPower", "_Reflection_pow", ref reflectionPower );
		AddTweener( mat, "metallPower", "_Metall_pow", ref metallPower );
        // Added last and always created, since only this tween calls Change on update and the
        // others rely on it; if mat has no _Color property, nothing is written to the body.
        AddTweener( mat, "color", "_Color", ref color, true );
    }

    void AddTweener( Material mat, string varName, string matName, ref Color prop, bool complete = false )
    {
        if( !mat.HasProperty( matName ) )
        {
            return;
        }

        Color targetProp = mat.GetColor( matName );
        // Equal values need no tween, except the one that calls Change. The comparison is exact,
        // so even a tiny difference animates.
        if( prop == targetProp && !complete )
        {
            return;
        }

        // Prop tweens the named field of this component toward the target colour with the shared
        // ease type.
        var parms = new TweenParms().Prop( varName, targetProp ).Ease(easeType);
        if( complete )
        {
            parms = parms.OnUpdate( Change );
        }

        tweeners.Add( HOTween.To( this, duration, parms ) );
    }

    void AddTweener( Material mat, string varName, string matName, ref float prop )
    {
        if( !mat.HasProperty( matName ) )
        {
            return;
        }

        float targetProp = mat.GetFloat( matName );
        // Exact float comparison; an equal value gets no tween and simply stays as read.
        if( targetProp == prop )
        {
            return;
        }

        var tweener = HOTween.To( this, duration, new TweenParms().Prop( varName, targetProp ).Ease(easeType));

        tweeners.Add( tweener );
    }

    void ChangeVynilInstance( CarResources car, Texture2D texture )
    {
        var mat = car.bodyMaterial;
        // Set directly on the body material, with no tween.
        mat.SetTexture( "_VinylTex", texture );
    }

    void ChangeColorImmediateInstance( CarResources car, Material mat )
    {
        KillTweeners();
        carResources = car;
        // Reads from the chosen material itself, then writes to the body; properties missing from
        // mat keep the fields' old values, which are still written where the body has them.
        UpdateValues( mat );
        Change();
    }

    void Awake()
    {
        // The static methods use this instance; a later Awake replaces it and OnDestroy clears it,
        // so static calls need a live instance.
        Instance = this;
    }

    protected virtual void OnDestroy()
    {
        Instance = null;
    }
}
