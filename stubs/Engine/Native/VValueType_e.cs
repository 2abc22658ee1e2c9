// Stand-in for the native engine: the value types of shader parameters.
public enum VValueType_e
{
    VSP_UNKNOWN,
    VSP_BOOL,
    VSP_INT,
    VSP_FLOAT,
    VSP_VECTOR_2,
    VSP_VECTOR_3,
    VSP_VECTOR_4,
    VSP_MATRIX_3,
    VSP_MATRIX_4,
    VSP_STRING,
    VSP_TEXTURE_2D,
    VSP_TEXTURE_CUBE,
    VSP_TEXTURE_3D,
    VSP_BOOL_2,
    VSP_BOOL_3,
    VSP_BOOL_4,
    VSP_INT_2,
    VSP_INT_3,
    VSP_INT_4,
    VSP_UINT32,
    VSP_TEXTURE_ARRAY,
    VSP_TEXTURE_ARRAY_2D
}
